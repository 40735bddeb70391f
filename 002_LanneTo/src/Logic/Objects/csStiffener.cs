/*
 * Field-only data holder for a stiffener: an ID, a nullable number, a profile, the part block and
 * ID, a material and a custom name.
 */
using System;

namespace LanneTo.Logic.Objects
{
    internal class csStiffener
    {
        
        internal int ID;
        internal Nullable<int> Number;
        internal string profile;
        internal string partBlock;
        internal string partID;
        internal string MaterialName;
        internal string CustomName;
    }
}
