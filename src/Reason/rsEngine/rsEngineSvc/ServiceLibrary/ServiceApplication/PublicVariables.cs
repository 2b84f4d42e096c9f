/*
 * Holds shared helpers for the service code, here a way to name the calling class.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Reason.rsEngine.rsEngineSvc.ServiceLibrary.ServiceApplication
{
    public static class PublicVariables
    {
        public static class ValueSeperators
        {
            /// <summary>The name of the class whose code reads it.</summary>
            public static string CurrentClassName
            {
                // NoInlining keeps the getter in its own stack frame, so frame 1 is the code that
                // read the property.
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return new StackFrame(1).GetMethod().DeclaringType.Name; }
            }
        }
    }
}
