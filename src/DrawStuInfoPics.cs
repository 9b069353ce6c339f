/*
 * Renders one examinee's live status card as a bitmap by drawing onto a style-dependent background
 * image. It combines data received over the network (TcpPartStuInfo) with data read from the
 * database (DBpartStuInfo). GetStuInfoPic picks the background and text brushes through initStyle,
 * then draws in this order: text fields, the two photos, the deduction list and the project strip,
 * each at fixed pixel coordinates. It then scales the result to the configured size. The
 * StuInfoStyle setting is read again in several methods, so the brushes disposed in
 * GetStuInfoPic's finally block must match the ones initStyle creates with new for each style.
 */
namespace DrawPics
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Text.RegularExpressions;
    using ExamData;


    ///<summary>绘制考生实时信息图片的类</summary>
    public class DrawStuInfoPics
    {
        /// <summary>
        /// Stored as given with no null check; a null here makes GetStuInfoPic return a blank
        /// bitmap instead of drawing.
        /// </summary>
        private readonly TcpPartStuInfo tcpPartStuInfo;
        /// <summary>
        /// Not null-checked anywhere; a null value throws as soon as drawBasicInfo reads the name.
        /// </summary>
        private readonly DBpartStuInfo dBpartStuInfo;

        ///<summary>图片生成方法</summary>
        ///<param name="tcpPartStuInfo">通讯得来的考生信息</param>
        ///<param name="dBpartStuInfo">从数据库中查出的考生信息</param>
        public DrawStuInfoPics(TcpPartStuInfo tcpPartStuInfo, DBpartStuInfo dBpartStuInfo)
        {
            // Nothing is drawn here; every GetStuInfoPic call builds a new bitmap from these two
            // references.
            this.tcpPartStuInfo = tcpPartStuInfo;
            this.dBpartStuInfo = dBpartStuInfo;
        }

        /// <summary>
        /// The caller owns the returned bitmap and must dispose it; every GDI object created inside
        /// is released before returning.
        /// </summary>
        public Bitmap GetStuInfoPic()
        {
            // Without network data there is nothing to draw, so an empty 24-bit bitmap of the
            // configured output size is returned.
            if (this.tcpPartStuInfo is null)
                return new Bitmap(Properties.Settings.Default.BmpWidth, Properties.Settings.Default.BmpHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            
            // 开始准备绘制图片
            initStyle(out Bitmap backGround, out Brush infoFontBrush, out Brush deductFontBrush);

            // The three fonts are sized in pixels, so text size is fixed relative to the
            // background image, not to screen DPI.
            var font24F = new Font("微软雅黑", 24, FontStyle.Regular, GraphicsUnit.Pixel, 134);

            var font28F = new Font("微软雅黑", 28, FontStyle.Regular, GraphicsUnit.Pixel, 134);

            var font20F = new Font("微软雅黑", 20, FontStyle.Regular, GraphicsUnit.Pixel, 134);

            var myGraphics = Graphics.FromImage(backGround);
            try
            {
                // 开始绘制图片
                drawBasicInfo(infoFontBrush, font24F, myGraphics);
                // Photos are drawn after the text and before the deduction list, so later steps
                // paint over earlier ones wherever their areas meet.
                drawPhoto(myGraphics);
                drawDeduct(deductFontBrush, font28F, font20F, myGraphics);
                drawProjectState(font24F, myGraphics);
                // 将图片大小调整到设定的值
                return new Bitmap(backGround, Properties.Settings.Default.BmpWidth, Properties.Settings.Default.BmpHeight);
            }
            finally
            {
                // Safe to dispose because the scaled Bitmap returned above is an independent copy.
                backGround.Dispose();
                // 释放新建的画笔
                switch (Properties.Settings.Default.StuInfoStyle)
                {
                    // Only brushes made with new are disposed here; the shared Brushes.White/Black
                    // instances from initStyle must not be. Style 2 created its info brush, style
                    // 6 created none, and styles 7, 8 and any unlisted value fall to default,
                    // which disposes the created deduction brush.
                    case 1:
                        deductFontBrush.Dispose();
                        break;
                    case 2:
                        infoFontBrush.Dispose();
                        break;
                    case 3:
                        deductFontBrush.Dispose();
                        break;
                    case 4:
                        deductFontBrush.Dispose();
                        break;
                    case 5:
                        deductFontBrush.Dispose();
                        break;
                    case 6:
                        break;
                    default:
                        deductFontBrush.Dispose();
                        break;
                }
                font24F.Dispose();
                font28F.Dispose();
                font20F.Dispose();
                myGraphics.Dispose();
            }
        }

        /// <summary>初始化背景、文字颜色设置</summary>
        /// <param name="backGround">背景图片</param>
        /// <param name="infoFontBrush">画笔颜色</param>
        /// <param name="deductFontBrush">扣分文字画笔</param>
        private static void initStyle(out Bitmap backGround, out Brush infoFontBrush, out Brush deductFontBrush)
        {
            // The default label sits before cases 7 and 8, but C# matches labels by value, so 7
            // and 8 still get their own backgrounds; any other value, such as 0 or 9, gets the
            // black background. Every branch must assign all three out parameters.
            switch (Properties.Settings.Default.StuInfoStyle)
            {
                case 1:
                    backGround = Properties.Resources.stuInfo1_blue;
                    infoFontBrush = Brushes.White;
                    // A new brush that GetStuInfoPic disposes in its finally block; the yellow
                    // deduction text colour is shared by every style except 2 and 6.
                    deductFontBrush = new SolidBrush(Color.FromArgb(0xff, 0xe0, 0x00));
                    break;
                case 2:
                    backGround = Properties.Resources.stuInfo2_skyBlue;
                    // Style 2 is the only style whose info brush is created here rather than
                    // shared, which is why the finally block disposes infoFontBrush for it.
                    infoFontBrush = new SolidBrush(Color.FromArgb(0x00, 0x15, 0x56));
                    deductFontBrush = Brushes.Black;
                    break;
                case 3:
                    backGround = Properties.Resources.stuinfo3_seaBlue;
                    infoFontBrush = Brushes.White;
                    deductFontBrush = new SolidBrush(Color.FromArgb(0xff, 0xe0, 0x00));
                    break;
                case 4:
                    backGround = Properties.Resources.stuinfo4_colorBlack;
                    infoFontBrush = Brushes.White;
                    deductFontBrush = new SolidBrush(Color.FromArgb(0xff, 0xe0, 0x00));
                    break;
                case 5:
                    backGround = Properties.Resources.stuinfo5_darkBlue;
                    infoFontBrush = Brushes.White;
                    deductFontBrush = new SolidBrush(Color.FromArgb(0xff, 0xe0, 0x00));
                    break;
                case 6:
                    backGround = Properties.Resources.stuInfo6_white;
                    infoFontBrush = Brushes.Black;
                    deductFontBrush = Brushes.Black;
                    break;
                default:
                    backGround = Properties.Resources.StuInfo_BlackBG;
                    infoFontBrush = Brushes.White;
                    deductFontBrush = new SolidBrush(Color.FromArgb(0xff, 0xe0, 0x00));
                    break;
                case 7:
                    backGround = Properties.Resources.stuInfo7_chongqin;
                    infoFontBrush = Brushes.White;
                    deductFontBrush = new SolidBrush(Color.FromArgb(0xff, 0xe0, 0x00));
                    break;
                case 8:
                    backGround = Properties.Resources.stuInfo8_guizhou;
                    infoFontBrush = Brushes.White;
                    deductFontBrush = new SolidBrush(Color.FromArgb(0xff, 0xe0, 0x00));
                    break;
            }
        }
        /// <summary>绘制基本情况</summary>
        /// <param name="infoFontBrush">字体样式画笔</param>
        /// <param name="font24F">字号</param>
        /// <param name="myGraphics">绘图对象</param>
        private void drawBasicInfo(Brush infoFontBrush, Font font24F, Graphics myGraphics)
        {
            //姓名
            myGraphics.DrawString(dBpartStuInfo.Name, font24F, infoFontBrush, new RectangleF(122, 16, 164, 28), StaticGdiObj.stringFormat1);
            //考试员
            myGraphics.DrawString(dBpartStuInfo.Examiner, font24F, infoFontBrush, new RectangleF(122, 54, 164, 28), StaticGdiObj.stringFormat1);
            //车牌
            string carPlateString;
            // CarNum is 1-based: car 3 reads G_CarPointsArr[2], and style 8 shows "3-" followed by
            // that plate. A CarNum of 0 or past the array length throws.
            if (Properties.Settings.Default.StuInfoStyle == 8)
            {
                carPlateString = $"{dBpartStuInfo.CarNum}-{GlobalSettingArr.G_CarPointsArr[dBpartStuInfo.CarNum - 1].CarPlateNum}";
            }
            else
            {
                carPlateString = GlobalSettingArr.G_CarPointsArr[dBpartStuInfo.CarNum - 1].CarPlateNum;
            }
            myGraphics.DrawString(carPlateString, font24F, infoFontBrush, new RectangleF(122, 92, 164, 28), StaticGdiObj.stringFormat1);
            //考试次数
            myGraphics.DrawString($"第{tcpPartStuInfo.ExamNum}次", font24F, infoFontBrush, new RectangleF(122, 129, 164, 28), StaticGdiObj.stringFormat2);

            //身份证
            string idString;
            if (Properties.Settings.Default.IDCardEncrypt)
            {
                // Keeps the first six and last four characters and masks the middle eight:
                // "123456789012345678" becomes "123456********5678". Input that does not match the
                // pattern is drawn unchanged.
                idString = Regex.Replace(tcpPartStuInfo.IDCard, @"(\d{6})\d{8}(\d{3}[A-Za-z0-9])", "$1********$2");
            }
            else
            {
                idString = tcpPartStuInfo.IDCard;
            }
            myGraphics.DrawString(idString, font24F, infoFontBrush, new RectangleF(413, 16, 383, 28), StaticGdiObj.stringFormat1);

            //驾校
            string schoolString;
            // An empty string is drawn so that the school slot stays blank while the drawing call
            // stays the same for both settings.
            if (Properties.Settings.Default.BlockSchoolShow)
            {
                schoolString = "";
            }
            else
            {
                schoolString = dBpartStuInfo.School;
            }
            myGraphics.DrawString(schoolString, font24F, infoFontBrush, new RectangleF(413, 54, 383, 28), StaticGdiObj.stringFormat1);

            //车型和车号
            string carTypeString;
            if (Properties.Settings.Default.showCarNumAndPro)
            {
                // Produces text such as "<type>-3号车   当前项目:<project>", using the same 1-based car
                // index as the plate.
                carTypeString = $"{GlobalSettingArr.G_CarPointsArr[dBpartStuInfo.CarNum - 1].CarType}-{dBpartStuInfo.CarNum}号车   当前项目:{tcpPartStuInfo.ProjectGoing}";
            }
            else
            {
                carTypeString = GlobalSettingArr.G_CarPointsArr[dBpartStuInfo.CarNum - 1].CarType;
            }
            myGraphics.DrawString(carTypeString, font24F, infoFontBrush,
                                  new RectangleF(413, 92, 383, 28), StaticGdiObj.stringFormat1);

            //分数
            myGraphics.DrawString(tcpPartStuInfo.Mark.ToString(), font24F, infoFontBrush, new RectangleF(413, 129, 92, 28), StaticGdiObj.stringFormat2);

            //开始时间
            myGraphics.DrawString(tcpPartStuInfo.BeginTime, font24F, infoFontBrush, new RectangleF(660, 129, 125, 28), StaticGdiObj.stringFormat2);

            // Only style 7 draws the current project's start and end times, in a row at y=388.
            if (Properties.Settings.Default.StuInfoStyle == 7)
            {
                //当前项目开始时间
                myGraphics.DrawString(tcpPartStuInfo.CurrentProBeginTime, font24F, infoFontBrush, new RectangleF(184, 388, 180, 25), StaticGdiObj.stringFormat2);

                //当前项目结束时间
                myGraphics.DrawString(tcpPartStuInfo.CurrentProEndTime, font24F, infoFontBrush, new RectangleF(547, 388, 180, 25), StaticGdiObj.stringFormat2);
            }

            // Style 8 instead draws four per-manoeuvre timing fields in 55-pixel boxes along the
            // same y=388 row.
            if (Properties.Settings.Default.StuInfoStyle == 8)
            {
                //倒车入库
                myGraphics.DrawString(tcpPartStuInfo.倒车入库用时, font24F, infoFontBrush, new RectangleF(124, 388, 55, 26), StaticGdiObj.stringFormat2);
                //桩考
                myGraphics.DrawString(tcpPartStuInfo.桩考用时, font24F, infoFontBrush, new RectangleF(271, 388, 55, 26), StaticGdiObj.stringFormat2);
                //侧方停车
                myGraphics.DrawString(tcpPartStuInfo.侧方停车用时, font24F, infoFontBrush, new RectangleF(465, 388, 55, 26), StaticGdiObj.stringFormat2);
                //窄路掉头
                myGraphics.DrawString(tcpPartStuInfo.窄路掉头用时, font24F, infoFontBrush, new RectangleF(662, 388, 55, 26), StaticGdiObj.stringFormat2);
            }

            //考试线路
            if (!string.IsNullOrEmpty(tcpPartStuInfo.ExamLine))
            {
                // Drawn only when a line is known, in the same y=92 row as the car type text and
                // after it, starting at x=460.
                myGraphics.DrawString("考试线路:" + tcpPartStuInfo.ExamLine, font24F, infoFontBrush, new RectangleF(460, 92, 350, 28), StaticGdiObj.stringFormat3);
            }
        }
        /// <summary>
        /// 绘制照片
        /// </summary>
        /// <param name="myGraphics">绘图对象</param>
        private void drawPhoto(Graphics myGraphics)
        {
            // Each photo is optional; a null byte array leaves its slot showing the background.
            if (dBpartStuInfo.IDPhoto != null)
            {
                using var ms = new MemoryStream(dBpartStuInfo.IDPhoto);
                ms.Seek(0, SeekOrigin.Begin);
                // Bitmap(Stream) needs the stream open while the image is used; both are disposed
                // together at the end of this block, bitmap first, once DrawImage is done.
                using var bitmapSnap = new Bitmap(ms);
                // The ID photo is stretched to 146×196 at the top of the right column; invalid
                // image bytes make the Bitmap constructor throw out of GetStuInfoPic.
                myGraphics.DrawImage(bitmapSnap, 802, 21, 146, 196);
            }
            if (dBpartStuInfo.GatePhoto != null)
            {
                using var ms = new MemoryStream(dBpartStuInfo.GatePhoto);
                ms.Seek(0, SeekOrigin.Begin);
                using var bitmapSnap = new Bitmap(ms);
                // The gate photo uses the same size directly below, at y=232.
                myGraphics.DrawImage(bitmapSnap, 802, 232, 146, 196);
            }
        }

        /// <summary>绘制扣分情况</summary>
        /// <param name="deductFontBrush">扣分文字画笔</param>
        /// <param name="font28F">扣分值与代码字号</param>
        /// <param name="font20F">扣分说明字号</param>
        /// <param name="myGraphics">绘图对象</param>
        private void drawDeduct(Brush deductFontBrush, Font font28F, Font font20F, Graphics myGraphics)
        {
            // Each deduction takes one 55-pixel row starting at y=211, so entry 2 is drawn at
            // y=321.
            if (tcpPartStuInfo.DMList.Count > 0)
            {
                for (byte i = 0; i < tcpPartStuInfo.DMList.Count; i++)
                {
                    // The deduction value at x=16 and the code at x=93 use the larger font without
                    // a bounding box.
                    myGraphics.DrawString(tcpPartStuInfo.DMList[i].value.ToString(), font28F, deductFontBrush, 16, 211 + 55 * i);

                    myGraphics.DrawString(tcpPartStuInfo.DMList[i].code, font28F, deductFontBrush, 93, 211 + 55 * i);

                    // Project type and detail are joined with "_" and wrapped in a 599×50 box with
                    // the smaller font so long text stays within the row.
                    myGraphics.DrawString(tcpPartStuInfo.DMList[i].projectType + "_" + tcpPartStuInfo.DMList[i].detail, font20F, deductFontBrush,
                                          new RectangleF(194, 211 + 55 * i, 599, 50), StaticGdiObj.stringFormat1);
                }
            }
        }

        /// <summary>绘制项目状态</summary>
        /// <param name="font24F">字号</param>
        /// <param name="myGraphics">绘图对象</param>
        private void drawProjectState(Font font24F, Graphics myGraphics)
        {
            // Builds the strip in exam order: finished projects, then the current one if any, then
            // the upcoming ones.
            List<string> projects = new List<string>();
            projects.AddRange(tcpPartStuInfo.ProjectsFinished);
            if (!string.IsNullOrEmpty(tcpPartStuInfo.ProjectGoing))
            {
                projects.Add(tcpPartStuInfo.ProjectGoing);
            }
            projects.AddRange(tcpPartStuInfo.ProjectsComing);

            if (projects.Count > 0)
            {
                for (byte i = 0; i < projects.Count; i++)
                {
                    RectangleF projectRectangle;
                    // Tiles are 120×45; the first eight fill the row at y=446 and the rest
                    // continue at y=491, so index 10 lands at x=240, y=491.
                    if (i < 8)
                    {
                        projectRectangle = new RectangleF(120 * i, 446, 120, 45);
                    }
                    else
                    {
                        projectRectangle = new RectangleF(120 * (i - 8), 491, 120, 45);
                    }

                    //绘制当前项目外框突出
                    if (projects[i] == tcpPartStuInfo.ProjectGoing)
                    {
                        using Brush yellowBrush = new SolidBrush(Color.FromArgb(0xff, 0x8b, 0x00));
                        // The fill is painted before the text so the current project's name stays
                        // visible on top; matching is by name, so any tile with the same name is
                        // also filled.
                        myGraphics.FillRectangle(yellowBrush, projectRectangle);
                    }

                    using Brush brush = new SolidBrush(setProjectColor(projects[i], tcpPartStuInfo));
                    // A brush is created per tile because the colour depends on the project; the
                    // using declaration disposes it at the end of each iteration.
                    myGraphics.DrawString(projects[i], font24F, brush, projectRectangle, StaticGdiObj.stringFormat3);
                }
            }
        }



        /// <summary>设置项目文字颜色</summary>
        /// <param name="project">项目名称</param>
        /// <param name="stuInfo">考生信息</param>
        /// <returns>文字颜色</returns>
        private static Color setProjectColor(string project, TcpPartStuInfo stuInfo)
        {
            // A project counts as finished only if it is in ProjectsFinished; the current and
            // upcoming ones both take the unfinished colour.
            if (stuInfo.ProjectsFinished.Contains(project))
            {
                return setFinishedPro();
            }
            else
            {
                return setUnfinishedPro();
            }
        }
        /// <summary>设置已经考试的项目的文字颜色</summary>
        /// <returns>文字颜色</returns>
        private static Color setFinishedPro()
        {
            // Every style, including the default, returns the same grey.
            switch (Properties.Settings.Default.StuInfoStyle)
            {
                case 1:
                    //已完成项目文字颜色
                    return Color.FromArgb(0x7F, 0x7F, 0x7F);
                case 2:
                    return Color.FromArgb(0x7F, 0x7F, 0x7F);
                case 3:
                    return Color.FromArgb(0x7F, 0x7F, 0x7F);
                case 4:
                    return Color.FromArgb(0x7F, 0x7F, 0x7F);
                case 5:
                    return Color.FromArgb(0x7F, 0x7F, 0x7F);
                case 6:
                    return Color.FromArgb(0x7F, 0x7F, 0x7F);
                default:
                    //已完成项目文字颜色
                    return Color.FromArgb(0x7F, 0x7F, 0x7F);
            }

        }
        /// <summary>设置未考试的项目的文字颜色</summary>
        /// <returns>文字颜色</returns>
        private static Color setUnfinishedPro()
        {
            // Styles 2 and 6 use black text; every other value, including 7 and 8, uses white.
            switch (Properties.Settings.Default.StuInfoStyle)
            {
                case 1:
                    //未完成与计划的项目文字颜色
                    return Color.White;
                case 2:
                    return Color.Black;
                case 3:
                    return Color.White;
                case 4:
                    return Color.White;
                case 5:
                    return Color.White;
                case 6:
                    return Color.Black;
                default:
                    //未完成与计划的项目文字颜色
                    return Color.White;
            }
        }
    }
}
