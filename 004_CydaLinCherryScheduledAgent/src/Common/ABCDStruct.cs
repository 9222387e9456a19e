/*
 * Holds four unsigned 32-bit values, A, B, C and D, as public fields of a plain value type.
 */
#region Using Directives


#endregion Using Directives

namespace CydaLin.Cherry.ScheduledAgent.Common
{
    ///<summary>
    ///	这个结构用于存储ABCD
    ///</summary>
    internal struct ABCDStruct
    {
        #region Fields (4)

        public uint A;
        public uint B;
        public uint C;
        public uint D;

        #endregion Fields
    }
}
