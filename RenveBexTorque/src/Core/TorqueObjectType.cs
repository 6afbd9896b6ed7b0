namespace RenveBex.Torque.Core
{
    /// <summary>
    /// A set of the named object types that TorqueObjectDatabase.GetObjectType hands out, one bit
    /// each. The default value holds no type.
    /// </summary>
    public struct TorqueObjectType
    {
        internal TorqueObjectType(ulong bits)
        {
            _bits = bits;
        }

        /// <summary>
        /// True when the two share a type.
        /// </summary>
        public bool Test(TorqueObjectType objectType)
        {
            return (_bits & objectType._bits) != 0;
        }

        internal ulong _bits;
    }
}
