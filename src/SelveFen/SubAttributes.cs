using System;

namespace SelveFen
{
    /// <summary>
    /// The Sub Action Group Attribute
    /// </summary>
    public class SubActionGroupAttribute : Attribute
    {
        /// <summary>
        /// The groups that the Sub Action is used to categorize it.
        /// </summary>
        public readonly SubActionGroup[] groups;

        /// <summary>
        /// Marks the categories of a sub action; a call with no arguments gives an empty array.
        /// </summary>
        public SubActionGroupAttribute(params SubActionGroup[] groups)
        {
            this.groups = groups;
        }
    }

    /// <summary>
    /// The Sub Action No Wait Attribute
    /// </summary>
    public class SubActionNoWaitAttribute : Attribute
    {

    }
}
