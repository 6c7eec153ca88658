#if !SystemRuntimeCompilerServicesNullableAttributeExists
namespace System.Runtime.CompilerServices
{
    using System;

    /// <summary>
    /// A private shared attribute used to encode nullable reference types metadata.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte flag)
        {
            this.NullableFlags = new byte[] { flag };
        }

        public NullableAttribute(byte[] flags)
        {
            this.NullableFlags = flags;
        }
    }
}
#endif

#if !SystemRuntimeCompilerServicesNullableContextAttributeExists
namespace System.Runtime.CompilerServices
{
    using System;

    /// <summary>
    /// A private shared attribute used to encode nullable reference types metadata.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte flag)
        {
            this.Flag = flag;
        }
    }
}
#endif
