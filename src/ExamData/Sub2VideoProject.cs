/*
 * Pairs a subject-two project with its outer polygon. Both are set once in the constructor and are
 * read-only after that.
 */
namespace ExamData
{
    using System.Drawing;

    ///<summary>科目二项目与其外框，供主程序使用</summary>
    public class Sub2VideoProject
    {
        ///<summary>项目</summary>
        public Sub2ProjectPoints Project { get; }
        ///<summary>项目外框</summary>
        public PointF[] Polygon { get; }

        public Sub2VideoProject(Sub2ProjectPoints project, PointF[] polygon)
        {
            this.Project = project;
            this.Polygon = polygon;
        }
    }
}
