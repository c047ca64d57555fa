namespace Jp.Velrivan.Checker.Common.Parse
{
    /// <summary>
    /// 局部变量数据
    /// </summary>
    public class LocalvariableData
    {
        /// <summary>
        /// 标识
        /// </summary>
        public string strId;
        
        /// <summary>
        /// 数据类型
        /// </summary>
        public string strDatatype;

        /// <summary>
        /// 操作
        /// </summary>
        public string strOperation;

        /// <summary>
        /// 构件名称
        /// </summary>
        public string strObjectcomponent;

        /// <summary>
        /// 对象引用
        /// </summary>
        public string strObjectref;

        /// <summary>
        /// 数据项字段
        /// </summary>
        public string strItemfield;

        /// <summary>
        /// 记录字段
        /// </summary>
        public string strRecordfield;

        /// <summary>
        /// 变量构件名称
        /// </summary>
        public string strVariablecomponent;

        /// <summary>
        /// 变量
        /// </summary>
        public string strVarref;

        /// <summary>
        /// 字面量构件名称
        /// </summary>
        public string strLiteralcomponent;
    }
}
