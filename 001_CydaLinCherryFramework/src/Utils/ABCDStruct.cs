/*
 * Mutable value type holding four unsigned 32-bit words named A, B, C and D.
 */
using System;

namespace CydaLin.Cherry.Framework.Utils
{
    internal struct ABCDStruct
    {
        public UInt32 A;
        public UInt32 B;
        public UInt32 C;
        public UInt32 D;
    }
    
}
