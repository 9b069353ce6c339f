namespace ExamData
{
    ///<summary>一条扣分信息</summary>
    public class DMInfo
    {
        ///<summary>扣分值</summary>
        public int value;
        ///<summary>扣分代码</summary>
        public string code;
        ///<summary>扣分所在项目</summary>
        public string projectType;
        ///<summary>扣分说明</summary>
        public string detail;
    }
}
