using System;

using System.Runtime.CompilerServices;

#if !MONODROID
namespace A
{
#endif
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {

        }
    }
#if !MONODROID
}
#endif
