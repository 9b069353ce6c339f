namespace ExamData
{
    ///<summary>一辆考车的信息</summary>
    public class CarPoints
    {
        ///<summary>车牌号</summary>
        public string CarPlateNum { get; set; }
        ///<summary>车型</summary>
        public string CarType { get; set; }
    }
}
