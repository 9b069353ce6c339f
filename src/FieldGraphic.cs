/*
 * Builds a map of a driving-test field as a set of GDI+ paths and paints it, scaled, panned and
 * Y-flipped, into a Graphics surface through an off-screen buffer. InitGraphicsPath must run
 * first: AddSub2ProGP, UpdateSub3Graphics, SetCenter and DrawFieldGraphic return at once until it
 * has, and DisposeGraphicsPath releases the paths and allows a fresh init. Point data comes in
 * three ways, and each appends figures to the shared solid-line, dashed-line and fill paths.
 * AddSub2ProGP takes one project record, parses strings separated by '#' and ',' and dispatches on
 * its Type. UpdateSub3Graphics takes runs of labelled file lines, and UpdateCustomFieldGraphicPath
 * takes ready-made polygons. Parsed coordinates also land in X_List and Y_List for SetCenter's
 * bounding box, and DrawFieldGraphic fills and strokes everything in a fixed layering order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using ExamData;
using Config;
using DrawPics.Properties;

namespace DrawPics
{
    public class FieldGraphic
    {
        #region 用于设定合适的画图参数

        /// <summary>
        /// Every X coordinate parsed by getPointArr and addSub3GraphicsPath is appended here, and
        /// every Y to Y_List; SetCenter reads their min and max. Custom-field points are not added,
        /// so they do not affect the bounds.
        /// </summary>
        public List<float> X_List = new List<float>();
        public List<float> Y_List = new List<float>();
        /// <summary>
        /// Centre of the bounding box of X_List and Y_List in field coordinates; written only by
        /// SetCenter.
        /// </summary>
        public float X_center;  public float Y_center;
        /// <summary>
        /// Width and height of that bounding box; e.g. X values 2, 6 and 10 give X_center 6 and
        /// X_length 8.
        /// </summary>
        public float X_length;  public float Y_length;

        #endregion 用于设定合适的画图参数


        #region 画图示意

        /// <summary>
        /// Solid outlines from every builder, stroked with penLine in the ProjectLines colour.
        /// </summary>
        GraphicsPath graphicsPath_lines;
        /// <summary>
        /// Dashed markings, stroked with a 10-on, 5-off pattern.
        /// </summary>
        GraphicsPath graphicsPath_dashLines;
        /// <summary>
        ///     展示场景项目区域
        /// </summary>
        public GraphicsPath GraphicsPath_polygonsProject;
        /// <summary>
        ///     展示场景无名区域
        /// </summary>
        public GraphicsPath GraphicsPath_polygonsNameless;
        /// <summary>
        ///     sub3 绿色区域
        /// </summary>
        public GraphicsPath GraphicsPath_polygonsFache;
        /// <summary>
        ///     sub3 蓝色区域
        /// </summary>
        public GraphicsPath GraphicsPath_polygonsKaishi;
        /// <summary>
        ///     sub3 黄色区域
        /// </summary>
        public GraphicsPath GraphicsPath_polygonsJiansu;
        /// <summary>
        ///     sub3 紫色区域
        /// </summary>
        public GraphicsPath GraphicsPath_polygonsLukou;
        /// <summary>
        ///     sub3 红色区域
        /// </summary>
        public GraphicsPath GraphicsPath_polygonsRenxingdao;
        /// <summary>
        /// Filled green from custom 绿地 fields and, when the video field is not drawn, also outlined
        /// as a black border with a yellow dash on top.
        /// </summary>
        GraphicsPath graphicsPath_polygonsGreenbelt;

        /// <summary>
        /// Winding fill makes overlapping video polygons fill as a union; the other paths use the
        /// default Alternate mode, where overlapping polygons in the same path cancel into holes.
        /// </summary>
        GraphicsPath graphicsPath_polygonsVideo;

        /// <summary>
        /// Corner and marker points of projects and custom fields; they are not drawn here, and
        /// DrawFieldGraphic removes duplicates from the list on each call.
        /// </summary>
        public List<PointF> AllProPoints;
        /// <summary>
        /// One entry per drawn Sub2 project, pairing the record with the outline polygon that went
        /// into GraphicsPath_polygonsProject.
        /// </summary>
        public List<Sub2VideoProject> Sub2VidPro;


        /// <summary>
        /// Guards every path field: the paths are null before InitGraphicsPath and disposed after
        /// DisposeGraphicsPath.
        /// </summary>
        private bool hasInit = false;
        public void InitGraphicsPath()
        {
            // A second call is a no-op that keeps the figures already added; call
            // DisposeGraphicsPath first to start over.
            if (hasInit)
                return;

            //数组初始化
            X_List = new List<float>();
            Y_List = new List<float>();
            
            //画图路径初始化
            graphicsPath_lines = new GraphicsPath();
            graphicsPath_dashLines = new GraphicsPath();
            this.GraphicsPath_polygonsNameless = new GraphicsPath();
            this.GraphicsPath_polygonsProject = new GraphicsPath();
            this.GraphicsPath_polygonsFache = new GraphicsPath();
            this.GraphicsPath_polygonsKaishi = new GraphicsPath();
            this.GraphicsPath_polygonsJiansu = new GraphicsPath();
            this.GraphicsPath_polygonsLukou = new GraphicsPath();
            this.GraphicsPath_polygonsRenxingdao = new GraphicsPath();
            graphicsPath_polygonsGreenbelt = new GraphicsPath();
            graphicsPath_polygonsVideo = new GraphicsPath(FillMode.Winding);
            this.AllProPoints = new List<PointF>();
            this.Sub2VidPro = new List<Sub2VideoProject>();
            

            hasInit = true;
        }
        /// <summary>
        /// Disposes every path and empties the point lists, then clears hasInit so the builders
        /// stop adding and InitGraphicsPath can create new paths. X_List and Y_List are left as
        /// they are until the next init replaces them.
        /// </summary>
        public void DisposeGraphicsPath()
        {
            if (!hasInit)
                return;
            
            graphicsPath_lines.Dispose();
            graphicsPath_dashLines.Dispose();
            GraphicsPath_polygonsNameless.Dispose();
            GraphicsPath_polygonsProject.Dispose();
            GraphicsPath_polygonsFache.Dispose();
            GraphicsPath_polygonsKaishi.Dispose();
            GraphicsPath_polygonsJiansu.Dispose();
            GraphicsPath_polygonsLukou.Dispose();
            GraphicsPath_polygonsRenxingdao.Dispose();
            graphicsPath_polygonsGreenbelt.Dispose();
            graphicsPath_polygonsVideo.Dispose();
            // These lists are only cleared, not replaced, so any caller holding them sees them
            // empty.
            AllProPoints.Clear();
            Sub2VidPro.Clear();
            hasInit = false;
        }
        /// <summary>
        /// Needs at least one point in X_List and Y_List, because Max and Min throw
        /// InvalidOperationException on an empty list. Call it after all points are added, since
        /// later additions are not reflected.
        /// </summary>
        public void SetCenter()
        {
            if (!hasInit)
                return;
            
            //修改中心点和长度
            this.X_center = (X_List.Max() + X_List.Min()) / 2;
            this.Y_center = (Y_List.Max() + Y_List.Min()) / 2;
            this.X_length = X_List.Max() - X_List.Min();
            this.Y_length = Y_List.Max() - Y_List.Min();
        }


        /// <summary>
        /// Chooses the palette from Settings.Default.TraceStyle: 0 gives a dark scheme on a
        /// near-black background, and any other value a light scheme on white with translucent
        /// fills of alpha 25 and 75 out of 255.
        /// </summary>
        private static void initColor(out Color ProjectLines, out Color ProjectPolys, out Color Projects, out Color background, out Color sub2CurrentPro)
        {
            // 从配置文件里自动读取颜色配置
            if (Settings.Default.TraceStyle == 0)
            {
                //绘图用颜色设置
                ProjectLines = Color.FromArgb(254, 227, 0);
                ProjectPolys = Color.FromArgb(61, 56, 48);
                Projects = Color.FromArgb(68, 68, 68);
                background = Color.FromArgb(53, 53, 53);
                sub2CurrentPro = Color.FromArgb(255, 79, 0);
            }
            else
            {
                //绘图用颜色设置
                ProjectLines = Color.Black;
                ProjectPolys = Color.FromArgb(25, 0, 31, 255);
                Projects = Color.FromArgb(75, 89, 89, 89);
                background = Color.White;
                sub2CurrentPro = Color.Red;
            }
        }
        /// <summary>
        /// Renders the whole field into myGraphics. offX and offY pan in world units, scale is
        /// pixels per world unit, and width and height size the buffer and put the origin at its
        /// centre. Before drawing, AllProPoints is rebuilt through a HashSet, which drops duplicate
        /// points and may change their order. The optional arguments go on top:
        /// graphicsPath_currentPro as the highlight, graphicsPath_car in orange and
        /// graphicsPath_car2 in green. drawVideoField swaps the greenbelt outline for the
        /// video-area fill.
        /// </summary>
        public void DrawFieldGraphic(Graphics myGraphics, float offX, float offY, float scale, int width, int height, List<GraphicsPath> graphicsPath_currentPro = null, GraphicsPath graphicsPath_car = null, GraphicsPath graphicsPath_car2 = null, bool drawVideoField = false)
        {
            // 未初始化则拒绝绘画
            if (!hasInit)
                return;

            //筛选重复点，防止移动、放大时点线的搅合
            AllProPoints = new HashSet<PointF>(AllProPoints).ToList();

            //绘图用颜色设置
            Color ProjectLines, ProjectPolys, Projects, background, sub2CurrentPro;
            initColor(out ProjectLines, out ProjectPolys, out Projects, out background, out sub2CurrentPro);

            //初始化画笔、笔刷
            SolidBrush brush_greenbelt = new SolidBrush(Color.FromArgb(84, 187, 0));
            // Pen widths are divided by DpiX and given in world units, so the world transform
            // scales them. At 96 DPI and scale 20, penBlack (10/96) is about 2.1 pixels wide and
            // penLine (1/96) about 0.2.
            Pen penBlack = new Pen(Color.Black, 10 / myGraphics.DpiX);
            // Stroked over penBlack on the greenbelt outline, giving a black edge broken by yellow
            // dashes 7 pen widths on and 7 off.
            Pen penYellow_dash = new Pen(Color.FromArgb(185, 161, 0), 10 / myGraphics.DpiX) { DashPattern = new[] { 7f, 7f } };
            SolidBrush brush_greenbelt_video = new SolidBrush(Color.FromArgb(178, 0, 31, 255));

            SolidBrush brush_project = new SolidBrush(Projects);
            SolidBrush brush_projectNameless = new SolidBrush(ProjectPolys);
            // Alpha 51 of 255 keeps the five Sub3 zone fills about 20% opaque, so lines and lower
            // layers show through.
            SolidBrush brush_greenGrass = new SolidBrush(Color.FromArgb(51, 112, 255, 0));
            SolidBrush brush_water = new SolidBrush(Color.FromArgb(51, 0, 195, 255));
            SolidBrush brush_yellow = new SolidBrush(Color.FromArgb(51, 255, 206, 0));
            SolidBrush brush_purple = new SolidBrush(Color.FromArgb(51, 174, 0, 255));
            SolidBrush brush_red = new SolidBrush(Color.FromArgb(51, 255, 0, 0));
            Pen penLine = new Pen(ProjectLines, 1 / myGraphics.DpiX);
            Pen penDash = new Pen(ProjectLines, 1 / myGraphics.DpiX) { DashPattern = new[] { 10f, 5f } };
            Pen penCurrentPro = new Pen(sub2CurrentPro, 5 / myGraphics.DpiX);
            // Round anchors mark both ends of each open figure in the highlighted paths.
            penCurrentPro.SetLineCap(LineCap.RoundAnchor, LineCap.RoundAnchor, DashCap.Round);
            Pen penCar = new Pen(Color.FromArgb(255, 79, 0), 1 / myGraphics.DpiX);
            penCar.SetLineCap(LineCap.RoundAnchor, LineCap.RoundAnchor, DashCap.Round);
            Pen penCar2 = new Pen(Color.FromArgb(38, 178, 0), 1 / myGraphics.DpiX);


            // The finally block disposes every pen and brush created above, even if drawing
            // throws.
            try
            {
                // Drawing into a buffer of width by height and copying it with Render at the end
                // keeps a half-drawn frame off the screen.
                using (BufferedGraphics myBuffGra = BufferedGraphicsManager.Current.Allocate(
                       myGraphics,
                       new Rectangle(0, 0, width, height)
                       ))
                {
                    using (Graphics gra = myBuffGra.Graphics)
                    {
                        //使绘图更加平滑和和谐
                        gra.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        gra.SmoothingMode = SmoothingMode.HighQuality;
                        //重新绘图
                        gra.Clear(background);

                        //使用包含平移和翻转的矩阵以实现中心的变化
                        using (Matrix myMat = new Matrix(1, 0, 0, -1, width / 2, height / 2))
                        {
                            // Prepending the scale applies it before the Y flip and the shift to
                            // the centre. With width 800, height 600 and scale 10, world (1, 2)
                            // scales to (10, 20), flips to (10, -20) and lands at pixel (410,
                            // 280), so +Y points up.
                            myMat.Scale(scale, scale, MatrixOrder.Prepend);
                            gra.Transform = myMat;
                        }
                        // Appended after the flip, this shift is in pixels: scale*offX moves right
                        // and scale*offY moves down on screen, so offY counts opposite to world Y.
                        gra.TranslateTransform(scale * offX, scale * offY, MatrixOrder.Append);

                        // Fill order sets the layering: greenbelt first, then project areas,
                        // unnamed areas and the five Sub3 zones, each painting over earlier ones,
                        // with the line paths stroked afterwards on top.
                        gra.FillPath(brush_greenbelt, graphicsPath_polygonsGreenbelt);

                        gra.FillPath(brush_project, GraphicsPath_polygonsProject);
                        gra.FillPath(brush_projectNameless, GraphicsPath_polygonsNameless);
                        gra.FillPath(brush_greenGrass, GraphicsPath_polygonsFache);
                        gra.FillPath(brush_water, GraphicsPath_polygonsKaishi);
                        gra.FillPath(brush_yellow, GraphicsPath_polygonsJiansu);
                        gra.FillPath(brush_purple, GraphicsPath_polygonsLukou);
                        gra.FillPath(brush_red, GraphicsPath_polygonsRenxingdao);

                        gra.DrawPath(penLine, graphicsPath_lines);
                        gra.DrawPath(penDash, graphicsPath_dashLines);

                        // Video mode fills the video polygons in translucent blue and leaves the
                        // greenbelt without an outline; otherwise the greenbelt gets the black
                        // border with yellow dashes.
                        if (drawVideoField)
                        {
                            gra.FillPath(brush_greenbelt_video, graphicsPath_polygonsVideo);
                        }
                        else
                        {
                            gra.DrawPath(penBlack, graphicsPath_polygonsGreenbelt);
                            gra.DrawPath(penYellow_dash, graphicsPath_polygonsGreenbelt);
                        }



                        // Every non-null path in the list is outlined; when the list holds exactly
                        // one path, it is also filled in translucent orange.
                        if (graphicsPath_currentPro != null && graphicsPath_currentPro.Count > 0)
                        {
                            foreach (var path in graphicsPath_currentPro)
                            {
                                if (path != null)
                                {
                                    gra.DrawPath(penCurrentPro, path);
                                }
                            }
                            if (graphicsPath_currentPro.Count == 1)
                            {
                                gra.FillPath(new SolidBrush(Color.FromArgb(125, 255, 79, 0)), graphicsPath_currentPro[0]);
                            }
                        }

                        // Each car path is filled almost transparently (alpha 10) and then
                        // outlined; both are drawn last so they sit above the map.
                        if (graphicsPath_car != null)
                        {
                            using (
                                SolidBrush brush_car = new SolidBrush(Color.FromArgb(10, 255, 99, 0))
                            )
                            {
                                gra.FillPath(brush_car, graphicsPath_car);
                            }
                            gra.DrawPath(penCar, graphicsPath_car);
                        }

                        if (graphicsPath_car2 != null)
                        {
                            using (
                                SolidBrush brush_car2 = new SolidBrush(Color.FromArgb(10, 38, 178, 0))
                            )
                            {
                                gra.FillPath(brush_car2, graphicsPath_car2);
                            }
                            gra.DrawPath(penCar2, graphicsPath_car2);
                        }

                        // Copies the finished buffer to the target surface in one step.
                        myBuffGra.Render(myGraphics);
                    }
                }
            }
            finally
            {
                brush_greenbelt.Dispose();
                penBlack.Dispose(); penYellow_dash.Dispose();
                brush_greenbelt_video.Dispose();

                brush_project.Dispose(); brush_projectNameless.Dispose(); brush_greenGrass.Dispose(); brush_water.Dispose(); brush_yellow.Dispose(); brush_purple.Dispose(); brush_red.Dispose();
                penLine.Dispose(); penDash.Dispose(); penCurrentPro.Dispose(); penCar.Dispose(); penCar2.Dispose();
            }
        }

        #endregion 画图示意


        #region 方便修改的画图写函数

        /// <summary>
        /// Parses a '#'-separated list of points, each split on ',' with X in field 1 and Y in
        /// field 2; field 0 is not read. For example "0,1.5,2#1,3,4" gives (1.5, 2) and (3, 4).
        /// Every coordinate is also appended to X_List and Y_List. A segment with fewer than three
        /// fields throws IndexOutOfRangeException, and float.Parse uses the current culture and
        /// throws FormatException on text it cannot read.
        /// </summary>
        PointF[] getPointArr(string points)
        {
            var temp = points.Split('#');

            PointF[] ps = new PointF[temp.Length];

            for (int i = 0; i < temp.Length; i++)
            {
                var t = temp[i].Split(',');
                ps[i].X = float.Parse(t[1]);
                ps[i].Y = float.Parse(t[2]);
                X_List.Add(ps[i].X);
                Y_List.Add(ps[i].Y);
            }

            return ps;
        }
        /// <summary>
        /// Adds the circle both as an outline in graphicsPath_lines and as a filled shape in
        /// GraphicsPath_polygonsNameless. For example, centre (5, 5) and radius 0.35 give a
        /// bounding square at (4.65, 4.65) with side 0.7.
        /// </summary>
        void addCircleToGraphicsPath(PointF circleCenter, float radius)
        {
            this.graphicsPath_lines.AddEllipse(circleCenter.X - radius, circleCenter.Y - radius, 2 * radius, 2 * radius);
            GraphicsPath_polygonsNameless.AddEllipse(circleCenter.X - radius, circleCenter.Y - radius, 2 * radius, 2 * radius);
        }

        /// <summary>
        /// Adds one Sub2 project to the map according to its Type code; unrecognised codes add
        /// nothing beyond two empty figure starts.
        /// </summary>
        public void AddSub2ProGP(Sub2ProjectPoints p)
        {
            if (!hasInit)
                return;

            // Starting new figures keeps this project's first segment from joining the last figure
            // of the previous project.
            this.graphicsPath_dashLines.StartFigure();
            this.graphicsPath_lines.StartFigure();
            switch (p.Type)
            {
                case "I":
                    倒库(p);
                    break;

                case "0":
                    桩考(p);
                    break;

                case "5":
                    上坡(p);
                    break;

                case "4":
                    侧方(p);
                    break;

                case "2":
                    单边桥(p);
                    break;

                case "9":
                    曲线(p);
                    break;

                case "3":
                    直角转弯(p);
                    break;

                case "6":
                    限宽门(p);
                    break;

                case "1":
                    连续障碍(p);
                    break;

                case "8":
                    起伏路(p);
                    break;

                case "B":
                    窄路掉头(p);
                    break;

                case "D":
                    模拟高速(p);
                    break;

                case "E":
                    模拟急弯(p);
                    break;

                case "C":
                    模拟隧道(p);
                    break;

                case "G":
                case "F":
                case "J":
                case "H":
                    雨雾湿滑or模拟急况(p);
                    break;

                case "K":
                    // Type K only fills the quadrilateral spanned by the ends of two polylines.
                    // Five points in Points1 and four in Points2 give Points1[0], Points2[0],
                    // Points2[3], Points1[4]. It adds no lines, no AllProPoints and no Sub2VidPro
                    // entry.
                    var Points1 = getPointArr(p.Points1);
                    var Points2 = getPointArr(p.Points2);
                    var combinePoints = new[]{
                        Points1[0],
                        Points2[0],
                        Points2[Points2.Length-1],
                        Points1[Points1.Length-1]
                    };
                    this.GraphicsPath_polygonsNameless.AddPolygon(combinePoints);
                    break;
            }
        }

        /// <summary>
        /// Needs at least six points in two rows, 0-2-4 and 1-3-5. The rows become solid sides, the
        /// pairs 0-1, 2-3 and 4-5 dashed cross lines, the 2-3-5-4 band is filled as unnamed area,
        /// and 0-1-5-4 is the project outline.
        /// </summary>
        private void 雨雾湿滑or模拟急况(Sub2ProjectPoints p)
        {
            var ps = getPointArr(p.Points);
            this.AllProPoints.AddRange(ps);

            this.graphicsPath_lines.AddLine(ps[0], ps[2]);
            // A StartFigure between segments keeps them separate; consecutive AddLine calls in one
            // figure would join into a single polyline.
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[2], ps[4]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[1], ps[3]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[3], ps[5]);
            this.graphicsPath_dashLines.AddLine(ps[0], ps[1]);
            this.graphicsPath_dashLines.StartFigure();
            this.graphicsPath_dashLines.AddLine(ps[2], ps[3]);
            this.graphicsPath_dashLines.StartFigure();
            this.graphicsPath_dashLines.AddLine(ps[4], ps[5]);
            var pt = new[] { ps[2], ps[3], ps[5], ps[4] };
            this.GraphicsPath_polygonsNameless.AddPolygon(pt);

            var prt = new[] { ps[0], ps[1], ps[5], ps[4] };
            this.GraphicsPath_polygonsProject.AddPolygon(prt);
            Sub2VidPro.Add(new Sub2VideoProject(p, prt));
        }

        /// <summary>
        /// Uses three polylines, each needing at least two points. Their first points are linked
        /// only by the dashed lines Points1[0] to Points[0] to Points2[0], and the rest of each
        /// polyline is drawn solid.
        /// </summary>
        private void 模拟隧道(Sub2ProjectPoints p)
        {
            var Points1 = getPointArr(p.Points1);
            var Points = getPointArr(p.Points);
            var Points2 = getPointArr(p.Points2);
            this.graphicsPath_dashLines.AddLine(Points1[0], Points[0]);
            this.graphicsPath_dashLines.StartFigure();
            this.graphicsPath_dashLines.AddLine(Points[0], Points2[0]);

            var temp = new PointF[Points1.Length - 1];
            Array.Copy(Points1, 1, temp, 0, Points1.Length - 1);
            this.graphicsPath_lines.AddLines(temp);
            temp = new PointF[Points.Length - 1];
            Array.Copy(Points, 1, temp, 0, Points.Length - 1);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLines(temp);
            temp = new PointF[Points2.Length - 1];
            Array.Copy(Points2, 1, temp, 0, Points2.Length - 1);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLines(temp);

            // Unnamed band between the middle line and Points1: forward along Points, then back
            // along Points1, skipping each first point.
            var allPoint = new List<PointF>();
            for (int i = 1; i < Points.Length; i++)
                allPoint.Add(Points[i]);
            for (int i = Points1.Length - 1; i > 0; i--)
                allPoint.Add(Points1[i]);
            this.GraphicsPath_polygonsNameless.AddPolygon(allPoint.ToArray());

            // Second unnamed band, between Points2 and the middle line, built the same way.
            allPoint = new List<PointF>();
            for (int i = 1; i < Points2.Length; i++)
                allPoint.Add(Points2[i]);
            for (int i = Points.Length - 1; i > 0; i--)
                allPoint.Add(Points[i]);
            this.GraphicsPath_polygonsNameless.AddPolygon(allPoint.ToArray());

            // Project outline: Points1 forward, then Points2 reversed, so the boundary runs out
            // along one side and back along the other without crossing when both lines run the
            // same way. The middle Points line is not part of it.
            var allpt = new PointF[Points1.Length + Points2.Length];
            Points1.CopyTo(allpt, 0);
            Array.Reverse(Points2);
            Points2.CopyTo(allpt, Points1.Length);
            this.GraphicsPath_polygonsProject.AddPolygon(allpt);
            Sub2VidPro.Add(new Sub2VideoProject(p, allpt));
        }

        /// <summary>
        /// Inner, middle and outer polylines are all drawn solid; the project outline joins the
        /// inner line forward with the outer line reversed, as in 模拟隧道.
        /// </summary>
        private void 模拟急弯(Sub2ProjectPoints p)
        {
            var ptinside = getPointArr(p.Points1);
            var ptOutside = getPointArr(p.Points2);
            this.graphicsPath_lines.AddLines(ptinside);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLines(getPointArr(p.Points));
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLines(ptOutside);

            var pts = new PointF[ptinside.Length + ptOutside.Length];
            ptinside.CopyTo(pts, 0);
            Array.Reverse(ptOutside);
            ptOutside.CopyTo(pts, ptinside.Length);
            this.GraphicsPath_polygonsProject.AddPolygon(pts);
            Sub2VidPro.Add(new Sub2VideoProject(p, pts));
        }

        /// <summary>
        /// Same as 模拟急弯 except that the middle polyline goes into the dashed path.
        /// </summary>
        private void 模拟高速(Sub2ProjectPoints p)
        {
            var ptinside = getPointArr(p.Points1);
            var ptOutside = getPointArr(p.Points2);
            this.graphicsPath_lines.AddLines(ptinside);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLines(ptOutside);

            this.graphicsPath_dashLines.AddLines(getPointArr(p.Points));

            var pts = new PointF[ptinside.Length + ptOutside.Length];
            ptinside.CopyTo(pts, 0);
            Array.Reverse(ptOutside);
            ptOutside.CopyTo(pts, ptinside.Length);
            this.GraphicsPath_polygonsProject.AddPolygon(pts);
            Sub2VidPro.Add(new Sub2VideoProject(p, pts));
        }

        /// <summary>
        /// Expects four corners: ps[0] to ps[1] and ps[2] to ps[3] are drawn, and all four form the
        /// project outline.
        /// </summary>
        private void 窄路掉头(Sub2ProjectPoints p)
        {
            var ps = getPointArr(p.Points);
            this.AllProPoints.AddRange(ps);

            this.graphicsPath_lines.AddLine(ps[0], ps[1]);
            // No StartFigure precedes this call, so it joins the previous segment in the same
            // figure and a segment from ps[1] to ps[2] is drawn as well.
            this.graphicsPath_lines.AddLine(ps[2], ps[3]);

            this.GraphicsPath_polygonsProject.AddPolygon(ps);
            Sub2VidPro.Add(new Sub2VideoProject(p, ps));
        }

        /// <summary>
        /// Needs twelve points: sides 0-10 and 1-11, and four bars 2-3, 4-5, 6-7 and 8-9, which are
        /// paired into two filled unnamed strips.
        /// </summary>
        private void 起伏路(Sub2ProjectPoints p)
        {
            var ps = getPointArr(p.Points);
            this.AllProPoints.AddRange(ps);

            this.graphicsPath_lines.AddLine(ps[0], ps[10]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[1], ps[11]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[2], ps[3]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[4], ps[5]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[6], ps[7]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[8], ps[9]);

            var p1 = new[] { ps[2], ps[3], ps[5], ps[4] };
            this.GraphicsPath_polygonsNameless.AddPolygon(p1);
            var p2 = new[] { ps[6], ps[7], ps[9], ps[8] };
            this.GraphicsPath_polygonsNameless.AddPolygon(p2);
            var pp = new[] { ps[0], ps[1], ps[11], ps[10] };
            this.GraphicsPath_polygonsProject.AddPolygon(pp);
            Sub2VidPro.Add(new Sub2VideoProject(p, pp));
        }

        /// <summary>
        /// Ten points draw sides 0-8 and 1-9 with six circles of radius 0.35 at points 2 to 7. Any
        /// other count takes the short form, which needs at least seven points: sides 0-5 and 1-6
        /// with three circles at points 2 to 4.
        /// </summary>
        private void 连续障碍(Sub2ProjectPoints p)
        {
            var ps = getPointArr(p.Points);
            this.AllProPoints.AddRange(ps);

            if (ps.Length == 10)
            {
                this.graphicsPath_lines.AddLine(ps[0], ps[8]);
                this.graphicsPath_lines.StartFigure();
                this.graphicsPath_lines.AddLine(ps[1], ps[9]);
                addCircleToGraphicsPath(ps[2], 0.35f);
                addCircleToGraphicsPath(ps[3], 0.35f);
                addCircleToGraphicsPath(ps[4], 0.35f);
                addCircleToGraphicsPath(ps[5], 0.35f);
                addCircleToGraphicsPath(ps[6], 0.35f);
                addCircleToGraphicsPath(ps[7], 0.35f);

                var pp = new[] { ps[0], ps[1], ps[9], ps[8] };
                this.GraphicsPath_polygonsProject.AddPolygon(pp);
                Sub2VidPro.Add(new Sub2VideoProject(p, pp));
            }
            else
            {
                this.graphicsPath_lines.AddLine(ps[0], ps[5]);
                this.graphicsPath_lines.StartFigure();
                this.graphicsPath_lines.AddLine(ps[1], ps[6]);
                addCircleToGraphicsPath(ps[2], 0.35f);
                addCircleToGraphicsPath(ps[3], 0.35f);
                addCircleToGraphicsPath(ps[4], 0.35f);

                var pp = new[] { ps[0], ps[1], ps[6], ps[5] };
                this.GraphicsPath_polygonsProject.AddPolygon(pp);
                Sub2VidPro.Add(new Sub2VideoProject(p, pp));
            }
        }

        /// <summary>
        /// Needs ten points: sides 0-8 and 1-9, three bars 2-3, 4-5 and 6-7, a dashed line from 2
        /// to 6, and circles of radius 0.16 at each bar end.
        /// </summary>
        private void 限宽门(Sub2ProjectPoints p)
        {
            var ps = getPointArr(p.Points);
            this.AllProPoints.AddRange(ps);

            this.graphicsPath_lines.AddLine(ps[0], ps[8]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[1], ps[9]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[2], ps[3]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[4], ps[5]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[6], ps[7]);

            this.graphicsPath_dashLines.AddLine(ps[2], ps[6]);

            addCircleToGraphicsPath(ps[2], 0.16f);
            addCircleToGraphicsPath(ps[3], 0.16f);
            addCircleToGraphicsPath(ps[4], 0.16f);
            addCircleToGraphicsPath(ps[5], 0.16f);
            addCircleToGraphicsPath(ps[6], 0.16f);
            addCircleToGraphicsPath(ps[7], 0.16f);

            var pp = new[] { ps[0], ps[1], ps[9], ps[8] };
            this.GraphicsPath_polygonsProject.AddPolygon(pp);
            Sub2VidPro.Add(new Sub2VideoProject(p, pp));
        }

        /// <summary>
        /// Needs six points, which form the project outline. Edges 1-2, 2-3, 4-5 and 5-0 are drawn
        /// solid, while 0-1 and 3-4 stay open in the line layer.
        /// </summary>
        private void 直角转弯(Sub2ProjectPoints p)
        {
            var ps = getPointArr(p.Points);
            this.AllProPoints.AddRange(ps);

            this.graphicsPath_lines.AddLine(ps[1], ps[2]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[2], ps[3]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[4], ps[5]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[5], ps[0]);

            this.GraphicsPath_polygonsProject.AddPolygon(ps);
            Sub2VidPro.Add(new Sub2VideoProject(p, ps));
        }

        /// <summary>
        /// Inner and outer polylines are drawn solid, and the outline joins them as in 模拟急弯.
        /// </summary>
        private void 曲线(Sub2ProjectPoints p)
        {
            var ptinside = getPointArr(p.Points1);
            var ptOutside = getPointArr(p.Points2);
            this.graphicsPath_lines.AddLines(ptinside);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLines(ptOutside);

            var pts = new PointF[ptinside.Length + ptOutside.Length];
            ptinside.CopyTo(pts, 0);
            Array.Reverse(ptOutside);
            ptOutside.CopyTo(pts, ptinside.Length);
            this.GraphicsPath_polygonsProject.AddPolygon(pts);
            Sub2VidPro.Add(new Sub2VideoProject(p, pts));
        }

        /// <summary>
        /// Needs twelve points: sides 0-11 and 1-10, plus two quadrilaterals 2-5 and 6-9 that are
        /// both outlined and filled as unnamed area.
        /// </summary>
        private void 单边桥(Sub2ProjectPoints p)
        {
            var ps = getPointArr(p.Points);
            this.AllProPoints.AddRange(ps);

            this.graphicsPath_lines.AddLine(ps[0], ps[11]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[1], ps[10]);

            var poly1 = new[] { ps[2], ps[3], ps[4], ps[5] };
            this.graphicsPath_lines.AddPolygon(poly1);
            this.GraphicsPath_polygonsNameless.AddPolygon(poly1);
            var poly2 = new[] { ps[6], ps[7], ps[8], ps[9] };
            this.graphicsPath_lines.AddPolygon(poly2);
            this.GraphicsPath_polygonsNameless.AddPolygon(poly2);
            var polyall = new[] { ps[0], ps[1], ps[10], ps[11] };
            this.GraphicsPath_polygonsProject.AddPolygon(polyall);
            Sub2VidPro.Add(new Sub2VideoProject(p, polyall));
        }

        /// <summary>
        /// Needs eight points: a solid polyline through points 1 to 6, a separate line from 7 to 0
        /// and a dashed line from 2 to 5; all eight in order form the outline.
        /// </summary>
        private void 侧方(Sub2ProjectPoints p)
        {
            var ps = getPointArr(p.Points);
            this.AllProPoints.AddRange(ps);

            var p1 = new[] { ps[1], ps[2], ps[3], ps[4], ps[5], ps[6] };
            this.graphicsPath_lines.AddLines(p1);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[7], ps[0]);

            this.graphicsPath_dashLines.AddLine(ps[2], ps[5]);

            this.GraphicsPath_polygonsProject.AddPolygon(ps);
            Sub2VidPro.Add(new Sub2VideoProject(p, ps));
        }

        /// <summary>
        /// Needs nine points. Besides the solid lines and the filled 3-4-5-6 strip, it takes p2
        /// from ParallelogramFourthPoint for ps[8], ps[7] and ps[0] and uses it as the fourth
        /// outline corner.
        /// </summary>
        private void 上坡(Sub2ProjectPoints p)
        {
            var ps = getPointArr(p.Points);
            this.AllProPoints.AddRange(ps);

            this.graphicsPath_lines.AddLine(ps[0], ps[8]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[1], ps[2]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[7], ps[8]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[3], ps[4]);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(ps[5], ps[6]);

            var p1 = new[] { ps[3], ps[4], ps[5], ps[6] };
            this.GraphicsPath_polygonsNameless.AddPolygon(p1);

            var p2 = LinesAndPloyAlgorithm.ParallelogramFourthPoint(ps[8], ps[7], ps[0]);
            var p02 = LinesAndPloyAlgorithm.LineTranslation(ps[0], p2, 0.3);
            var p05 = LinesAndPloyAlgorithm.LineTranslation(ps[0], p2, 0.5);
            var p82 = LinesAndPloyAlgorithm.LineTranslation(ps[8], ps[7], 0.3);
            var p85 = LinesAndPloyAlgorithm.LineTranslation(ps[8], ps[7], 0.5);
            // The 0.3 and 0.5 points on the ps[0]-p2 side pair with those on the ps[8]-ps[7] side
            // as two dashed lines, shown only when ShowUp30And50Lines is set.
            if (Settings.Default.ShowUp30And50Lines)
            {
                this.graphicsPath_dashLines.AddLine(p02, p82);
                this.graphicsPath_dashLines.StartFigure();
                this.graphicsPath_dashLines.AddLine(p05, p85);
            }
            // Setting ShowUpLeftLine adds a solid line from p2 to ps[7].
            if (Settings.Default.ShowUpLeftLine)
            {
                this.graphicsPath_lines.StartFigure();
                this.graphicsPath_lines.AddLine(p2, ps[7]);
            }

            var ap = new[] { ps[0], ps[8], ps[7], p2 };
            this.GraphicsPath_polygonsProject.AddPolygon(ap);
            Sub2VidPro.Add(new Sub2VideoProject(p, ap));
        }

        /// <summary>
        /// Ten points draw a solid polyline, a separate line from 9 to 0, three dashed lines
        /// meeting at ps[5] and six circles at points 2 to 7. Any other count needs at least eight
        /// points and takes the shorter layout.
        /// </summary>
        private void 桩考(Sub2ProjectPoints p)
        {
            var ps = getPointArr(p.Points);
            this.AllProPoints.AddRange(ps);

            if (ps.Length == 10)
            {
                var line1 = new[] { ps[1], ps[2], ps[3], ps[4], ps[7], ps[6], ps[8] };
                this.graphicsPath_lines.AddLines(line1);
                this.graphicsPath_lines.StartFigure();
                this.graphicsPath_lines.AddLine(ps[9], ps[0]);

                this.graphicsPath_dashLines.AddLine(ps[4], ps[5]);
                this.graphicsPath_dashLines.StartFigure();
                this.graphicsPath_dashLines.AddLine(ps[2], ps[5]);
                this.graphicsPath_dashLines.StartFigure();
                this.graphicsPath_dashLines.AddLine(ps[5], ps[6]);

                addCircleToGraphicsPath(ps[2], 0.16f);
                addCircleToGraphicsPath(ps[3], 0.16f);
                addCircleToGraphicsPath(ps[4], 0.16f);
                addCircleToGraphicsPath(ps[5], 0.16f);
                addCircleToGraphicsPath(ps[6], 0.16f);
                addCircleToGraphicsPath(ps[7], 0.16f);

                var pp = new[] { ps[0], ps[1], ps[2], ps[3], ps[4], ps[7], ps[6], ps[8], ps[9] };
                this.GraphicsPath_polygonsProject.AddPolygon(pp);
                Sub2VidPro.Add(new Sub2VideoProject(p, pp));
            }
            else
            {
                // Without a StartFigure between them, 3-0 and 1-2 share a figure and are joined
                // through 0-1, and 4-5 and 6-7 through 5-6. The two dashed lines below are joined
                // through 3-4 in the same way.
                this.graphicsPath_lines.AddLine(ps[3], ps[0]);
                this.graphicsPath_lines.AddLine(ps[1], ps[2]);
                this.graphicsPath_lines.StartFigure();
                this.graphicsPath_lines.AddLine(ps[4], ps[5]);
                this.graphicsPath_lines.AddLine(ps[6], ps[7]);

                this.graphicsPath_dashLines.AddLine(ps[2], ps[3]);
                this.graphicsPath_dashLines.AddLine(ps[4], ps[7]);

                addCircleToGraphicsPath(ps[0], 0.16f);
                addCircleToGraphicsPath(ps[1], 0.16f);
                addCircleToGraphicsPath(ps[2], 0.16f);
                addCircleToGraphicsPath(ps[3], 0.16f);
                addCircleToGraphicsPath(ps[4], 0.16f);

                var pp = new[] { ps[0], ps[1], ps[2], ps[4], ps[5], ps[6], ps[7], ps[3] };
                this.GraphicsPath_polygonsProject.AddPolygon(pp);
                Sub2VidPro.Add(new Sub2VideoProject(p, pp));
            }
        }

        /// <summary>
        /// Needs eight points, all used in order as the project outline. The ends of the solid
        /// polyline and of the separate 7-0 line come from LineTranslation with -1 on pairs of
        /// corners, and dashed lines mark 0-1, 2-5 and 6-7.
        /// </summary>
        private void 倒库(Sub2ProjectPoints p)
        {
            var ps = getPointArr(p.Points);
            this.AllProPoints.AddRange(ps);

            var p5a6 = LinesAndPloyAlgorithm.LineTranslation(ps[1], ps[2], -1);
            var p4a5 = LinesAndPloyAlgorithm.LineTranslation(ps[6], ps[5], -1);
            var p7a0 = LinesAndPloyAlgorithm.LineTranslation(ps[7], ps[0], -1);
            var p0a7 = LinesAndPloyAlgorithm.LineTranslation(ps[0], ps[7], -1);
            var line1 = new[] { p5a6, ps[2], ps[3], ps[4], ps[5], p4a5 };
            this.graphicsPath_lines.AddLines(line1);
            this.graphicsPath_lines.StartFigure();
            this.graphicsPath_lines.AddLine(p7a0, p0a7);

            this.graphicsPath_dashLines.AddLine(ps[0], ps[1]);
            this.graphicsPath_dashLines.StartFigure();
            this.graphicsPath_dashLines.AddLine(ps[2], ps[5]);
            this.graphicsPath_dashLines.StartFigure();
            this.graphicsPath_dashLines.AddLine(ps[6], ps[7]);

            this.GraphicsPath_polygonsProject.AddPolygon(ps);
            Sub2VidPro.Add(new Sub2VideoProject(p, ps));
        }


        #endregion 方便修改的画图写函数


        #region Sub3相关地图绘制

        /// <summary>
        /// Groups consecutive lines with the same label into one run and hands each run to
        /// addSub3GraphicsPath. Labels S, S, X, X, S give runs of 2, 2 and 1, so the last S run
        /// becomes a figure of its own.
        /// </summary>
        public void UpdateSub3Graphics(string[] pointsArr)
        {
            if (!hasInit)
                return;

            var sList = new List<StructOneLineOfLoadFile>();
            // lineNumAndLabel carries both the loop index i and the label of the run being
            // collected.
            var lineNumAndLabel = new LineNumAndLable(0, "");
            for (; lineNumAndLabel.i < pointsArr.Length; lineNumAndLabel.i++)
            {
                // 单行打包
                var oneLine = new StructOneLineOfLoadFile(pointsArr[lineNumAndLabel.i]);
                // Seeding the label from the first line prevents a flush of the still empty list
                // on the first pass.
                if (lineNumAndLabel.i == 0)
                {
                    lineNumAndLabel.LastLabel = oneLine.other;
                }

                // 放人
                if (lineNumAndLabel.LastLabel != oneLine.other)
                {
                    addSub3GraphicsPath(sList);
                    lineNumAndLabel.LastLabel = oneLine.other;
                    // A fresh list keeps the run just flushed from being changed by later lines.
                    sList = new List<StructOneLineOfLoadFile>();
                }
                sList.Add(oneLine);
            }
            // Flushes the final run. With an empty pointsArr the list is still empty here, and
            // sList[0] in addSub3GraphicsPath throws ArgumentOutOfRangeException.
            addSub3GraphicsPath(sList);
        }

        /// <summary>
        /// Converts a run to points and adds them to X_List and Y_List before the label is checked,
        /// so even skipped runs widen the bounds that SetCenter computes.
        /// </summary>
        void addSub3GraphicsPath(List<StructOneLineOfLoadFile> sList)
        {
            PointF[] ps = new PointF[sList.Count];
            for (int i = 0; i < sList.Count; i++)
            {
                ps[i].X = Convert.ToSingle(sList[i].X);
                ps[i].Y = Convert.ToSingle(sList[i].Y);
                X_List.Add(ps[i].X);
                Y_List.Add(ps[i].Y);
            }

            // The label tests are ordinal, case-sensitive and run in order: S wins over X and X
            // over R, so a label containing both S and R becomes a solid line. A label with none
            // of S, X or R is skipped.
            string label = sList[0].other;
            switch (label)
            {
                case null:
                    return;
                case var _ when label.Contains("S"):
                    this.graphicsPath_lines.StartFigure();
                    this.graphicsPath_lines.AddLines(ps);
                    break;

                case var _ when label.Contains("X"):
                    this.graphicsPath_dashLines.StartFigure();
                    this.graphicsPath_dashLines.AddLines(ps);
                    break;

                // R labels are polygons. The sub-name picks the zone path, and an R label matching
                // none of the sub-names is filled as a project area.
                case var _ when label.Contains("R"):
                    switch (label)
                    {
                        case var _ when label.Contains("Rwuming"):
                            this.GraphicsPath_polygonsNameless.AddPolygon(ps);
                            break;

                        case var _ when label.Contains("Rfache"):
                            this.GraphicsPath_polygonsFache.AddPolygon(ps);
                            break;

                        case var _ when label.Contains("Rkaishi"):
                            this.GraphicsPath_polygonsKaishi.AddPolygon(ps);
                            break;

                        case var _ when label.Contains("Rjiansu"):
                            this.GraphicsPath_polygonsJiansu.AddPolygon(ps);
                            break;

                        case var _ when label.Contains("Rlukou"):
                            this.GraphicsPath_polygonsLukou.AddPolygon(ps);
                            break;

                        case var _ when label.Contains("Rrenxingdao"):
                            this.GraphicsPath_polygonsRenxingdao.AddPolygon(ps);
                            break;

                        default:
                            this.GraphicsPath_polygonsProject.AddPolygon(ps);
                            break;
                    }
                    break;

                default:
                    return;
            }
        }

        #endregion Sub3相关地图绘制



        /// <summary>
        /// Adds a ready-made polygon: 绿地 goes to the greenbelt path and AllProPoints, and 视频地点 goes
        /// to the video path and, unless IsSub2VidPro is set, to AllProPoints; other types are
        /// ignored. There is no hasInit check, so InitGraphicsPath must have run first. These
        /// points never reach X_List or Y_List.
        /// </summary>
        public void UpdateCustomFieldGraphicPath(CustomField customField)
        {
            switch (customField.Type)
            {
                case CustomFieldType.绿地:
                    graphicsPath_polygonsGreenbelt.AddPolygon(customField.Points);
                    AllProPoints.AddRange(customField.Points);
                    break;

                case CustomFieldType.视频地点:
                    graphicsPath_polygonsVideo.AddPolygon(customField.Points);
                    if (!customField.IsSub2VidPro)
                    {
                        AllProPoints.AddRange(customField.Points);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
