/*
 * Named binary value, passed in arrays to ProcessConversion and AppendDoc.
 */
using System;

namespace Talvodor.Converter
{
    [Serializable]
    public class Parameter
    {
        public string Name;

        public byte[] Value;
    }
}
