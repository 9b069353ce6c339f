namespace ExamData
{
    ///<summary>由主程序填写的全局设置</summary>
    public static class GlobalSettingArr
    {
        ///<summary>考车信息，下标为车号减1</summary>
        public static CarPoints[] G_CarPointsArr;
    }
}
