namespace ExamData
{
    ///<summary>从数据库中查出的考生信息</summary>
    public class DBpartStuInfo
    {
        ///<summary>姓名</summary>
        public string Name { get; set; }
        ///<summary>考试员</summary>
        public string Examiner { get; set; }
        ///<summary>驾校</summary>
        public string School { get; set; }
        ///<summary>车号，从1开始</summary>
        public int CarNum { get; set; }
        ///<summary>证件照片文件的字节，没有则为null</summary>
        public byte[] IDPhoto { get; set; }
        ///<summary>门禁照片文件的字节，没有则为null</summary>
        public byte[] GatePhoto { get; set; }
    }
}
