/*
 * Describes a custom field area as its type, its polygon points, and a flag for whether it is a
 * subject-two video location.
 */
namespace ExamData
{
    using System.Drawing;

    ///<summary>自定义场地</summary>
    public class CustomField
    {
        public CustomFieldType Type { get; set; }
        public PointF[] Points { get; set; }
        ///<summary>是否为科目二项目的视频地点</summary>
        public bool IsSub2VidPro { get; set; }
    }

    ///<summary>自定义场地类型</summary>
    public enum CustomFieldType
    {
        绿地,
        视频地点
    }
}
