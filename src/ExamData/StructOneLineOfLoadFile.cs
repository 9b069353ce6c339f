/*
 * Parses one comma-separated map line into X, Y and an optional label.
 */
namespace ExamData
{
    ///<summary>科目三地图点文件的一行："序号,X,Y,标签"</summary>
    public struct StructOneLineOfLoadFile
    {
        public double X;
        public double Y;
        ///<summary>标签，没有则为null</summary>
        public string other;

        public StructOneLineOfLoadFile(string line)
        {
            // Field 0, the sequence number, is not kept. A line with fewer than three fields
            // throws IndexOutOfRangeException.
            var t = line.Split(',');
            // double.Parse follows the current culture's decimal separator.
            this.X = double.Parse(t[1]);
            this.Y = double.Parse(t[2]);
            this.other = t.Length > 3 ? t[3] : null;
        }
    }
}
