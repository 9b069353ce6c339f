/*
 * Renders the student-information picture from one fixed sample student and checks chosen pixels,
 * so these tests pin the layout down by coordinates. sample() fills the global car table, a live
 * record with a finished, a current and a coming project plus one deduction, and a database record
 * whose ID photo is a solid red 30x40 PNG. background() reads the expected background from the
 * resources. Setting-dependent cases render inside Pixels.WithSetting, whose shared static state
 * is why parallel runs are turned off.
 */
using Xunit;

// 修改 Settings.Default 的测试不能与读取它的测试并行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrawPics.Tests
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using DrawPics.Properties;
    using ExamData;

    public class DrawStuInfoPicsTests
    {
        private static readonly Rectangle photoArea = new Rectangle(802, 21, 146, 196);
        private static readonly Rectangle deductArea = new Rectangle(16, 211, 70, 45);

        private static DrawStuInfoPics sample(bool live = true, string idCard = "500101199001011234")
        {
            // CarNum = 1 in the database record selects index 0 of this one-element table, which
            // is indexed by car number minus one; it is reassigned on every call because it is
            // global.
            GlobalSettingArr.G_CarPointsArr = new[] { new CarPoints { CarPlateNum = "渝A1234学", CarType = "C1" } };
            var tcp = new TcpPartStuInfo { ExamNum = 2, Mark = 90, IDCard = idCard, BeginTime = "09:30:00", ProjectGoing = "侧方停车" };
            tcp.ProjectsFinished.Add("倒车入库");
            tcp.ProjectsComing.Add("坡道定点");
            tcp.DMList.Add(new DMInfo { value = 10, code = "20102", projectType = "倒车入库", detail = "中途停车" });

            using var photo = new Bitmap(30, 40);
            using (var g = Graphics.FromImage(photo))
            {
                g.Clear(Color.Red);
            }
            using var ms = new MemoryStream();
            photo.Save(ms, ImageFormat.Png);
            var db = new DBpartStuInfo { Name = "张三", Examiner = "李四", School = "示例驾校", CarNum = 1, IDPhoto = ms.ToArray() };
            return new DrawStuInfoPics(live ? tcp : null, db);
        }

        private static int background(string resource)
        {
            using var bg = (Bitmap)typeof(Resources).GetProperty(resource, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            return bg.GetPixel(5, 5).ToArgb();
        }

        [Fact]
        public void GetStuInfoPic_DrawsPhotoCurrentProjectAndDeduction()
        {
            using var pic = sample().GetStuInfoPic();

            Assert.Equal(new Size(Settings.Default.BmpWidth, Settings.Default.BmpHeight), pic.Size);
            Assert.Equal(background("StuInfo_BlackBG"), pic.GetPixel(5, 5).ToArgb());
            // (875,119) is the centre of photoArea: 802 + 146/2 and 21 + 196/2, so red there shows
            // the photo was drawn into that box.
            Assert.Equal(Color.Red.ToArgb(), pic.GetPixel(875, 119).ToArgb());
            // 第二个项目是当前项目，外框为橙色
            Assert.Equal(Color.FromArgb(0xff, 0x8b, 0x00).ToArgb(), pic.GetPixel(124, 450).ToArgb());
            Assert.Equal(pic.GetPixel(5, 5), pic.GetPixel(4, 450));
            // One pixel of this exact colour anywhere in deductArea is enough; styles 2 and 6
            // below expect black in the same area instead.
            Assert.True(Pixels.Any(deductArea, (x, y) => pic.GetPixel(x, y).ToArgb() == Color.FromArgb(0xff, 0xe0, 0x00).ToArgb()));
        }

        [Fact]
        public void GetStuInfoPic_WithoutLiveInfo_GivesBlankPicture()
        {
            using var pic = sample(false).GetStuInfoPic();

            Assert.Equal(new Size(Settings.Default.BmpWidth, Settings.Default.BmpHeight), pic.Size);
            // The photo box stays wholly black even though the database record still carries a
            // photo.
            Assert.False(Pixels.Any(photoArea, (x, y) => pic.GetPixel(x, y).ToArgb() != Color.Black.ToArgb()));
        }

        [Theory]
        [InlineData(2, "stuInfo2_skyBlue")]
        [InlineData(6, "stuInfo6_white")]
        public void StuInfoStyle_PicksBackgroundAndColours(int style, string resource)
        {
            using var pic = Pixels.WithSetting("StuInfoStyle", style, () => sample().GetStuInfoPic());

            Assert.Equal(background(resource), pic.GetPixel(5, 5).ToArgb());
            Assert.True(Pixels.Any(deductArea, (x, y) => pic.GetPixel(x, y).ToArgb() == Color.Black.ToArgb()));
        }

        [Fact]
        public void IDCardEncrypt_MasksTheMiddleDigits_BlockSchoolShow_HidesTheSchool()
        {
            var idCard = new Rectangle(413, 16, 383, 28);
            var school = new Rectangle(413, 54, 383, 28);
            using var plain = sample().GetStuInfoPic();
            using var masked = Pixels.WithSetting("IDCardEncrypt", true, () => sample().GetStuInfoPic());
            // The masked rendering must match, pixel for pixel, a rendering of the number with its
            // six leading and four trailing digits kept and the eight between replaced by
            // asterisks.
            using var expected = sample(idCard: "500101********1234").GetStuInfoPic();
            using var blocked = Pixels.WithSetting("BlockSchoolShow", true, () => sample().GetStuInfoPic());

            Assert.True(Pixels.Any(idCard, (x, y) => plain.GetPixel(x, y) != masked.GetPixel(x, y)));
            Assert.False(Pixels.Any(idCard, (x, y) => expected.GetPixel(x, y) != masked.GetPixel(x, y)));
            Assert.True(Pixels.Any(school, (x, y) => plain.GetPixel(x, y) != plain.GetPixel(5, 5)));
            Assert.False(Pixels.Any(school, (x, y) => blocked.GetPixel(x, y) != blocked.GetPixel(5, 5)));
        }
    }
}
