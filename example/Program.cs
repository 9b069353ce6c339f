/*
 * Builds sample exam data and writes two pictures into an output folder: a student information
 * card drawn by DrawStuInfoPics, and a field map drawn by FieldGraphic. The field must be set up
 * in a fixed order: InitGraphicsPath, then the projects and custom areas are added, then
 * SetCenter, and only then is it drawn. DisposeGraphicsPath comes last. The two output paths are
 * printed at the end.
 */
namespace DrawPicsExample
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using DrawPics;
    using ExamData;

    ///<summary>示例：像主程序一样调用 DrawPics，生成考生信息图片 stuInfo.png 与场地图 field.png</summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // The first argument is the output folder; with no arguments, files go to the current
            // directory.
            string outDir = args.Length > 0 ? args[0] : ".";
            // Returns quietly if the folder already exists.
            Directory.CreateDirectory(outDir);

            // 考生信息图片
            GlobalSettingArr.G_CarPointsArr = new[] { new CarPoints { CarPlateNum = "渝A1234学", CarType = "C1" } };
            var tcpPartStuInfo = new TcpPartStuInfo { ExamNum = 1, Mark = 90, IDCard = "500101199001011234", BeginTime = "09:30:00", ProjectGoing = "侧方停车" };
            tcpPartStuInfo.ProjectsFinished.Add("倒车入库");
            tcpPartStuInfo.ProjectsComing.AddRange(new[] { "坡道定点", "直角转弯", "曲线行驶" });
            tcpPartStuInfo.DMList.Add(new DMInfo { value = 10, code = "20102", projectType = "倒车入库", detail = "中途停车时间超过2秒" });
            var dBpartStuInfo = new DBpartStuInfo { Name = "张三", Examiner = "李四", School = "示例驾校", CarNum = 1 };
            string stuInfoPath = Path.Combine(outDir, "stuInfo.png");
            // The using block disposes the returned Bitmap after it has been saved.
            using (Bitmap stuInfo = new DrawStuInfoPics(tcpPartStuInfo, dBpartStuInfo).GetStuInfoPic())
            {
                stuInfo.Save(stuInfoPath, ImageFormat.Png);
            }

            // 场地图，单位为米
            var field = new FieldGraphic();
            // Must come before the Add and Update calls below, which add to the field's paths.
            field.InitGraphicsPath();
            field.AddSub2ProGP(new Sub2ProjectPoints { Type = "I", Points = "1,0,12.7#2,0,5.2#3,6.6,5.2#4,6.6,0#5,9.4,0#6,9.4,5.2#7,16,5.2#8,16,12.7" });
            field.AddSub2ProGP(new Sub2ProjectPoints { Type = "4", Points = "1,25,8#2,25,2.5#3,31,2.5#4,31,0#5,38.75,0#6,38.75,2.5#7,45,2.5#8,45,8" });
            field.UpdateCustomFieldGraphicPath(new CustomField { Type = CustomFieldType.绿地, Points = new[] { new PointF(18, 0), new PointF(23, 0), new PointF(23, 10), new PointF(18, 10) } });
            // Sets X_center and Y_center, which the draw call below reads, so it must follow every
            // shape added above.
            field.SetCenter();

            const int width = 960, height = 540;
            // Takes 90% of the tighter axis ratio so the whole field fits. For example, ratios of
            // 20 and 41.5 give a scale of 18.
            float scale = 0.9f * Math.Min(width / field.X_length, height / field.Y_length);
            string fieldPath = Path.Combine(outDir, "field.png");
            using (var bitmap = new Bitmap(width, height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var currentPro = new GraphicsPath())
            using (var car = new GraphicsPath())
            {
                // Uses the outline of the first Sub2VidPro entry as the current-project highlight.
                currentPro.AddPolygon(field.Sub2VidPro[0].Polygon);
                // Gives the car as a rectangle in field coordinates.
                car.AddRectangle(new RectangleF(7.1f, 7.5f, 1.8f, 4.5f));
                field.DrawFieldGraphic(graphics, -field.X_center, field.Y_center, scale, width, height, new List<GraphicsPath> { currentPro }, car);
                bitmap.Save(fieldPath, ImageFormat.Png);
            }
            // Runs after the using block, once drawing is complete.
            field.DisposeGraphicsPath();

            Console.WriteLine(stuInfoPath);
            Console.WriteLine(fieldPath);
        }
    }
}
