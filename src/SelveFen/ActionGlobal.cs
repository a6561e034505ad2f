/*
 * Action with no trigger test of its own, labelled "Global Action" by default.
 */
using UnityEngine;

namespace SelveFen
{
    public class ActionGlobal : ActionMain
    {
        public override string GetDefaultName()
        {
            return "Global Action";
        }
    }
}
