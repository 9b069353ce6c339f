/*
 * Holds a line number together with the label carried over from the previous line, while a
 * subject-three map file is read.
 */
namespace ExamData
{
    ///<summary>读科目三地图时的行号与上一行的标签</summary>
    public class LineNumAndLable
    {
        public int i;
        public string LastLabel;

        public LineNumAndLable(int i, string lastLabel)
        {
            this.i = i;
            this.LastLabel = lastLabel;
        }
    }
}
