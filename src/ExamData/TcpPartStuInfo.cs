/*
 * Holds a student's live exam state from the network: attempt number, score, ID, times, line,
 * project progress and deductions.
 */
namespace ExamData
{
    using System.Collections.Generic;

    ///<summary>通讯得来的考生实时信息</summary>
    public class TcpPartStuInfo
    {
        ///<summary>考试次数</summary>
        public int ExamNum { get; set; }
        ///<summary>分数</summary>
        public int Mark { get; set; }
        ///<summary>身份证号</summary>
        public string IDCard { get; set; }
        ///<summary>考试开始时间</summary>
        public string BeginTime { get; set; }
        ///<summary>当前项目开始时间</summary>
        public string CurrentProBeginTime { get; set; }
        ///<summary>当前项目结束时间</summary>
        public string CurrentProEndTime { get; set; }
        /// <summary>
        /// The per-project durations are stored as strings, just like the times above.
        /// </summary>
        public string 倒车入库用时 { get; set; }
        public string 桩考用时 { get; set; }
        public string 侧方停车用时 { get; set; }
        public string 窄路掉头用时 { get; set; }
        ///<summary>考试线路</summary>
        public string ExamLine { get; set; }
        ///<summary>正在考的项目</summary>
        public string ProjectGoing { get; set; }
        ///<summary>已考完的项目</summary>
        public List<string> ProjectsFinished { get; set; } = new List<string>();
        ///<summary>待考的项目</summary>
        public List<string> ProjectsComing { get; set; } = new List<string>();
        ///<summary>扣分列表</summary>
        public List<DMInfo> DMList { get; set; } = new List<DMInfo>();
    }
}
