/*
 * Serves the background images for the student information picture. Each property reads a PNG
 * embedded next to this class.
 */
namespace DrawPics.Properties
{
    using System.Drawing;

    ///<summary>考生信息图片的背景，读自嵌入 DrawPics.dll 的 PNG 文件（Resources 目录；原图缺失，现为纯色占位图）</summary>
    ///<remarks>每次返回新的 Bitmap，由调用者释放</remarks>
    internal static class Resources
    {
        /// <summary>
        /// Each access builds a new Bitmap, so repeated reads give separate objects that the caller
        /// must dispose.
        /// </summary>
        internal static Bitmap stuInfo1_blue => load("stuInfo1_blue");
        internal static Bitmap stuInfo2_skyBlue => load("stuInfo2_skyBlue");
        internal static Bitmap stuinfo3_seaBlue => load("stuinfo3_seaBlue");
        internal static Bitmap stuinfo4_colorBlack => load("stuinfo4_colorBlack");
        internal static Bitmap stuinfo5_darkBlue => load("stuinfo5_darkBlue");
        internal static Bitmap stuInfo6_white => load("stuInfo6_white");
        internal static Bitmap StuInfo_BlackBG => load("StuInfo_BlackBG");
        internal static Bitmap stuInfo7_chongqin => load("stuInfo7_chongqin");
        internal static Bitmap stuInfo8_guizhou => load("stuInfo8_guizhou");

        ///<summary>读取嵌入的背景图片 DrawPics.Properties.{name}.png</summary>
        private static Bitmap load(string name)
        {
            // Looks up the manifest resource named by this type's namespace plus name and ".png".
            // An ArgumentException is thrown if the resource is not found.
            return new Bitmap(typeof(Resources), name + ".png");
        }
    }
}
