namespace ExamData
{
    ///<summary>一个科目二项目的点</summary>
    public class Sub2ProjectPoints
    {
        ///<summary>项目类型代码</summary>
        public string Type { get; set; }
        ///<summary>项目点，格式 "序号,x,y#序号,x,y#..."</summary>
        public string Points { get; set; }
        ///<summary>第一条边线的点，格式同 Points</summary>
        public string Points1 { get; set; }
        ///<summary>第二条边线的点，格式同 Points</summary>
        public string Points2 { get; set; }
    }
}
