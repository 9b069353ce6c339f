/*
 * Test helpers: a search over pixel positions and a temporary change to one global setting.
 */
namespace DrawPics.Tests
{
    using System;
    using System.Drawing;
    using DrawPics.Properties;

    ///<summary>测试用：查看图片的像素与临时修改设置</summary>
    internal static class Pixels
    {
        ///<summary>区域内是否有满足条件的像素位置</summary>
        public static bool Any(Rectangle area, Func<int, int, bool> match)
        {
            // Scans column by column, right and bottom edges excluded, stopping at the first
            // match; an empty rectangle gives false.
            for (int x = area.Left; x < area.Right; x++)
            {
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    if (match(x, y))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        ///<summary>在修改了一项设置的情况下绘图，之后恢复该设置</summary>
        public static Bitmap WithSetting(string name, object value, Func<Bitmap> draw)
        {
            object old = Settings.Default[name];
            Settings.Default[name] = value;
            try
            {
                return draw();
            }
            finally
            {
                // Restored in finally, so a throwing draw cannot leak the change into later tests.
                Settings.Default[name] = old;
            }
        }
    }
}
