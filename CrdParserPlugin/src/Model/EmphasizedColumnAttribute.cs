/*
 * Marker attribute without data or behavior; only its presence counts.
 */
using System;

namespace CrdParserPlugin.Model
{
    public class EmphasizedColumnAttribute: Attribute
    {
        public EmphasizedColumnAttribute()
        {
            
        }
    }
}
