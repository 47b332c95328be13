namespace DRAVEVIO.Constants
{
    public static class StringConst
    {
        /// <summary>
        /// These are key names for the device description, and they must match the source text
        /// exactly, case included.
        /// </summary>
        public const string PARAMETER_ID = "ParameterId";
        public const string PARAMETER_FLAGS = "Flag";
        public const string PARAMETER_LENGTH_IN_BITS = "LengthInBits";
        public const string PARAMETER_DEFAULT = "Default";
        public const string PARAMETER_TYPE = "type";

        // name of the parameter set element in the module device description for a safe module
        public const string PARAMETER_HOSTPARAMETERSET = "HostParameterSet";
    }
}
