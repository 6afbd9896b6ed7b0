/*
 * Defines a generic class exposing one read-only, six-argument indexer.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework.Graphics;
using RenveBex.Torque.Util;

namespace RenveBex.Torque.GFX
{
    /// <summary>
    /// TGFXFormat must be a non-nullable value type.
    /// </summary>
    public class GFXCacheBuffer<TGFXFormat>
        where TGFXFormat : struct
    {
        /// <summary>
        /// Reflection and other .NET languages see this indexer as a property named Buffer instead
        /// of Item.
        /// </summary>
        [IndexerName("Buffer")]
        public Type this[sbyte drawMode,int priType, object effect, sbyte format, short count, TypeInfo type]
        {
            get
            {
                return null;
            }
        }
    }
}
