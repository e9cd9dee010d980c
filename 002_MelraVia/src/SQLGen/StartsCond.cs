/*
 * Matches values that begin with the given text by appending % for LIKE.
 */
using System;

namespace MelraVia.SQLGen
{
    public class StartsCond : OpCond
    {
        public StartsCond(String _col, String _val) : base(_col, "LIKE", _val+"%")
        {
            
        }
    }
}
