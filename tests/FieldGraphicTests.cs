/*
 * Draws a field map from project points, subject-three lines and custom fields, then checks
 * colours at field coordinates turned into pixels. Each test builds a FieldGraphic, calls
 * InitGraphicsPath and adds geometry. It then calls SetCenter or sets the centre by hand before
 * drawing, since draw() centres the 400x300 bitmap on X_center and Y_center at 8 pixels per metre.
 * pixel() repeats that mapping so assertions name points in metres, flipping y because the
 * bitmap's y axis points down.
 */
namespace DrawPics.Tests
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Config;
    using ExamData;
    using Xunit;

    public class FieldGraphicTests
    {
        private const int width = 400, height = 300;
        private const float scale = 8;
        private static readonly Color background = Color.FromArgb(53, 53, 53);

        private static FieldGraphic init()
        {
            var field = new FieldGraphic();
            field.InitGraphicsPath();
            return field;
        }

        ///<summary>以场地中心为图片中心绘图</summary>
        private static Bitmap draw(FieldGraphic field, List<GraphicsPath> currentPro = null, GraphicsPath car = null, bool drawVideoField = false)
        {
            var bitmap = new Bitmap(width, height);
            using var graphics = Graphics.FromImage(bitmap);
            field.DrawFieldGraphic(graphics, -field.X_center, field.Y_center, scale, width, height, currentPro, car, null, drawVideoField);
            return bitmap;
        }

        ///<summary>场地坐标（米）在图片中的位置</summary>
        private static Point pixel(FieldGraphic field, float x, float y)
        {
            // With centre (12.25,13.25) the point (3,9) maps to x = 200 + 8·(3 − 12.25) = 126 and
            // y = 150 − 8·(9 − 13.25) = 184.
            return new Point((int)(width / 2 + scale * (x - field.X_center)), (int)(height / 2 - scale * (y - field.Y_center)));
        }

        private static Color at(Bitmap bitmap, FieldGraphic field, float x, float y)
        {
            var p = pixel(field, x, y);
            return bitmap.GetPixel(p.X, p.Y);
        }

        [Fact]
        public void Sub2Projects_GiveOutlinesPointsCentreAndMap()
        {
            var field = init();
            field.AddSub2ProGP(new Sub2ProjectPoints { Type = "I", Points = "1,0,12.7#2,0,5.2#3,6.6,5.2#4,6.6,0#5,9.4,0#6,9.4,5.2#7,16,5.2#8,16,12.7" });
            field.AddSub2ProGP(new Sub2ProjectPoints { Type = "5", Points = "1,23.5,0#2,20.5,10#3,23,10#4,20.5,14#5,23,14#6,23,16#7,20.5,16#8,21,30.5#9,24.5,30" });
            field.AddSub2ProGP(new Sub2ProjectPoints { Type = "K", Points1 = "1,0,-4#2,16,-4", Points2 = "1,0,-2#2,16,-2" });
            field.SetCenter();

            // Only the two polygon projects become video projects; the K entry, given as two side
            // lines, does not.
            Assert.Equal(2, field.Sub2VidPro.Count);
            Assert.Equal(new PointF(6.6f, 0), field.Sub2VidPro[0].Polygon[3]);
            Assert.Equal(8, field.Sub2VidPro[0].Polygon.Length);
            // 上坡的外框由 ps0、ps8、ps7 与平行四边形的第四个顶点组成
            Assert.Equal(new[] { new PointF(23.5f, 0), new PointF(24.5f, 30), new PointF(21, 30.5f), new PointF(20, 0.5f) }, field.Sub2VidPro[1].Polygon);
            Assert.Equal(17, field.AllProPoints.Count);
            // These are the midpoint and span of all points including the K lines: x runs 0 to
            // 24.5 and y runs −4 to 30.5.
            Assert.Equal(new[] { 12.25f, 13.25f, 24.5f, 34.5f }, new[] { field.X_center, field.Y_center, field.X_length, field.Y_length });

            using var current = new GraphicsPath();
            current.AddPolygon(field.Sub2VidPro[1].Polygon);
            using var car = new GraphicsPath();
            car.AddRectangle(new RectangleF(10, 20, 2, 4));
            using var map = draw(field, new List<GraphicsPath> { current }, car);

            Assert.Equal(background, map.GetPixel(0, 0));
            // (3,9) lies inside the first outline, (21.5,25) inside the slope outline passed as
            // current, and (8,−3) between the K lines at y −4 and −2.
            Assert.Equal(Color.FromArgb(68, 68, 68), at(map, field, 3, 9));
            var currentColour = at(map, field, 21.5f, 25);
            Assert.True(currentColour.R > 2 * currentColour.G, currentColour.ToString());
            Assert.Equal(Color.FromArgb(61, 56, 48), at(map, field, 8, -3));
            var carEdge = pixel(field, 10, 22);
            // The car rectangle spans x 10 to 12, so (10,22) is on its left edge; a 3x3 block
            // there needs one non-background pixel.
            Assert.True(Pixels.Any(new Rectangle(carEdge.X - 1, carEdge.Y - 1, 3, 3), (x, y) => map.GetPixel(x, y) != background));
        }

        [Fact]
        public void LineTranslation_GoesTowardOrBackPastTheStart()
        {
            // (3,4) has length 5, so 0.5 moves a tenth of it, and −1 moves one unit backwards
            // along (0.6,0.8).
            Assert.Equal(new PointF(0.3f, 0.4f), LinesAndPloyAlgorithm.LineTranslation(new PointF(0, 0), new PointF(3, 4), 0.5));
            Assert.Equal(new PointF(-0.6f, -0.8f), LinesAndPloyAlgorithm.LineTranslation(new PointF(0, 0), new PointF(3, 4), -1));
        }

        [Fact]
        public void UpdateSub3Graphics_GroupsLinesByLabel()
        {
            var field = init();
            field.UpdateSub3Graphics(new[]
            {
                "1,0,0,S1", "2,10,0,S1",
                "3,10,6,S2", "4,20,6,S2",
                "5,0,12,X1", "6,20,12,X1",
                "7,0,16,Rfache1", "8,20,16,Rfache1", "9,20,24,Rfache1", "10,0,24,Rfache1",
                "11,26,26", "12,30,30"
            });
            field.SetCenter();
            using var map = draw(field);

            // The unlabelled rows still count toward the centre: all points span 0 to 30 on both
            // axes.
            Assert.Equal(new[] { 15f, 15f }, new[] { field.X_center, field.Y_center });
            Assert.NotEqual(background, at(map, field, 5, 0));
            // S1 与 S2 是两条线，(10,0) 与 (10,6) 之间不相连
            Assert.Equal(background, at(map, field, 10, 3));
            var dash = pixel(field, 0, 12);
            // X1 is dashed, so this band, 160 pixels (20 m at 8 per metre) long and three tall,
            // needs only one drawn pixel.
            Assert.True(Pixels.Any(new Rectangle(dash.X, dash.Y - 1, 160, 3), (x, y) => map.GetPixel(x, y) != background));
            var fache = at(map, field, 10, 20);
            Assert.True(fache.G > fache.R && fache.G > background.G, fache.ToString());
            // 无标签的行不绘制
            Assert.Equal(background, at(map, field, 28, 28));
        }

        [Fact]
        public void CustomFields_GreenbeltIsGreen_VideoFieldFilledOnlyWhenAsked()
        {
            var field = init();
            field.UpdateCustomFieldGraphicPath(new CustomField { Type = CustomFieldType.绿地, Points = new[] { new PointF(0, 0), new PointF(8, 0), new PointF(8, 10), new PointF(0, 10) } });
            field.UpdateCustomFieldGraphicPath(new CustomField { Type = CustomFieldType.视频地点, Points = new[] { new PointF(12, 0), new PointF(20, 0), new PointF(20, 10), new PointF(12, 10) }, IsSub2VidPro = true });
            // The centre is set by hand to the middle of the 0–20 by 0–10 area the two fields
            // cover.
            field.X_center = 10;
            field.Y_center = 5;
            using var plain = draw(field);
            using var video = draw(field, drawVideoField: true);

            Assert.Equal(4, field.AllProPoints.Count);
            Assert.Equal(Color.FromArgb(84, 187, 0), at(plain, field, 4, 5));
            // The video field stays unfilled unless drawVideoField is true, so the same point
            // shows a bluish fill only in the second picture.
            Assert.Equal(background, at(plain, field, 16, 5));
            var videoColour = at(video, field, 16, 5);
            Assert.True(videoColour.B > 2 * videoColour.R, videoColour.ToString());
        }

        [Fact]
        public void TraceStyle_Light_DrawsOnWhite()
        {
            var field = init();
            field.AddSub2ProGP(new Sub2ProjectPoints { Type = "4", Points = "1,0,8#2,0,2.5#3,6,2.5#4,6,0#5,13.75,0#6,13.75,2.5#7,20,2.5#8,20,8" });
            field.SetCenter();
            using var map = Pixels.WithSetting("TraceStyle", 1, () => draw(field));

            Assert.Equal(Color.White.ToArgb(), map.GetPixel(0, 0).ToArgb());
        }
    }
}
