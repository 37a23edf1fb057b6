// Stand-in for the host IDE's API (not the host itself): the language model's converter of IEC
// 61131-3 literals, as far as the plug-in reads integers with it.
using System;

namespace _3S.CoDeSys.Core.LanguageModel
{
    /// <summary>
    /// The elementary integer types an IEC literal may name as its prefix; None for a literal
    /// without one.
    /// </summary>
    public enum TypeClass
    {
        None, SInt, Int, DInt, LInt, USInt, UInt, UDInt, ULInt, Byte, Word, DWord, LWord
    }

    public interface IConverterFromIEC
    {
        void GetInteger(string stExpression, ref object value, ref TypeClass typeClass);
    }

    public interface ILanguageModelManager
    {
        IConverterFromIEC GetConverterFromIEC();
    }

    public class LanguageModelManager : ILanguageModelManager
    {
        public IConverterFromIEC GetConverterFromIEC()
        {
            return new ConverterFromIEC();
        }
    }

    public class ConverterFromIEC : IConverterFromIEC
    {
        /// <summary>
        /// Reads an integer literal such as 42, -7, 16#FF, 2#1010_0101 or UINT#16#FF into a long
        /// value and the type its prefix names; throws FormatException on any other text.
        /// </summary>
        public void GetInteger(string stExpression, ref object value, ref TypeClass typeClass)
        {
            string sText = stExpression.Trim();
            TypeClass tcPrefix = TypeClass.None;
            int iHash = sText.IndexOf('#');
            if (iHash > 0 && char.IsLetter(sText[0])
                && (!Enum.TryParse(sText.Substring(0, iHash), true, out tcPrefix) || tcPrefix == TypeClass.None))
            {
                throw new FormatException("No integer type: " + stExpression);
            }
            if (tcPrefix != TypeClass.None)
            {
                sText = sText.Substring(iHash + 1);
            }
            bool bNegative = sText.StartsWith("-");
            if (bNegative || sText.StartsWith("+"))
            {
                sText = sText.Substring(1);
            }
            int iBase = 10;
            iHash = sText.IndexOf('#');
            if (iHash > 0)
            {
                string sBase = sText.Substring(0, iHash);
                iBase = sBase == "2" || sBase == "8" || sBase == "16" ? int.Parse(sBase) : 0;
                sText = sText.Substring(iHash + 1);
            }
            // Underscores may stand only between two digits.
            if (iBase == 0 || sText.Length == 0 || sText.StartsWith("_") || sText.EndsWith("_") || sText.Contains("__"))
            {
                throw new FormatException("No integer literal: " + stExpression);
            }
            long lValue = 0;
            foreach (char c in sText.Replace("_", ""))
            {
                int iDigit = "0123456789ABCDEF".IndexOf(char.ToUpperInvariant(c));
                if (iDigit < 0 || iDigit >= iBase)
                {
                    throw new FormatException("No integer literal: " + stExpression);
                }
                lValue = checked(lValue * iBase + iDigit);
            }
            value = bNegative ? -lValue : lValue;
            typeClass = tcPrefix;
        }
    }
}
