/*
 * Turns a string with angle-bracket tags such as "<b>", "</b>" or "<color:Red>" into a flat list
 * of text pieces, each paired with the tags open where it stands. BBCodeParsing escapes
 * backslash-protected brackets, splits on "<", and walks the segments while one shared dictionary
 * of open tags is updated on each opening or closing tag. Every non-empty piece takes its own copy
 * of that dictionary. The "br" tag is cleared after each segment, so it reaches one piece only.
 * FlowDocumentParser reads the result to build formatted runs.
 */
using NationalInstruments.VeriStand.Internal;
using System;
using System.Collections.Generic;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// One parsed piece: the text to show and the tags in force for it, each with the value written
    /// after its ":" or an empty string.
    /// </summary>
    public struct BBCodeData
    {
        public Dictionary<BBCode, string> BBCodes;
        public string Text;

        public BBCodeData(Dictionary<BBCode, string> bbCodes, string text)
        {
            BBCodes = bbCodes;
            Text = text;
        }

        /// <summary>
        /// Starts with an empty tag dictionary, so the piece is shown with the caller's default
        /// formatting.
        /// </summary>
        public BBCodeData(string text)
        {
            Text = text;
            BBCodes = new Dictionary<BBCode, string>();
        }
    }

    public static class BBCodeParser
    {
        private static string open = "<";
        private static string close = ">";

        /// <summary>
        /// While the text is split, "\&lt;" and "\&gt;" are held as these escaped forms, so they
        /// are shown as text rather than read as tags. UnescapeBBCharacters turns them back into
        /// plain "&lt;" and "&gt;".
        /// </summary>
        private static string literalOpen = @"\<";
        private static string literalClose = @"\>";

        private static string escapedOpen = @"&#1";
        private static string escapedClose = @"&#2";
        /// <summary>
        /// Example: "a&lt;b&gt;bold&lt;/b&gt;c" splits into "a", "b&gt;bold" and "/b&gt;c", giving
        /// the pieces ("a", no tags), ("bold", b) and ("c", no tags). A null or empty input gives
        /// an empty list.
        /// </summary>
        public static List<BBCodeData> BBCodeParsing(this string unformattedString)
        {
            List<BBCodeData> bbCodeData = new List<BBCodeData>();
            Dictionary<BBCode, string> localBBCodeDictionary = new Dictionary<BBCode, string>();
            string escapedString = EscapeBBCharacters(unformattedString);
            // Removing empty entries drops the empty piece before a leading "<" and between
            // adjacent "<" characters.
            var brackets = escapedString.Split(new string[] { open }, StringSplitOptions.RemoveEmptyEntries);
            // Text before the first "<" follows no "<", so it is plain text even when it holds a ">".
            bool followsOpen = escapedString.StartsWith(open);
            foreach (var bracket in brackets)
            {
                // -1 marks a segment with no tag, which sends it down the plain-text path.
                var bracketCloseIndex = followsOpen ? bracket.IndexOf(close) : -1;
                followsOpen = true;
                // Stays the whole segment when no tag is read. For "<abc" with no ">", the piece
                // is "abc" and the "<" is lost.
                string extractedText = bracket;
                if (bracket.StartsWith("/"))
                {
                    if (bracketCloseIndex > 0)
                    {
                        // For "/b>c" the close index is 2, so the name is the single character
                        // "b". A closing tag with nothing open under that name changes nothing.
                        RemoveFromBBCodeDictionary(localBBCodeDictionary, GetBBCode(bracket.Substring(1, bracketCloseIndex - 1)));
                        extractedText = GetActualText(bracket);
                    }
                }
                else if (bracket.IndexOf(":") > 0 && bracket.IndexOf(":") < bracket.IndexOf(close))
                {
                    // opening case with a value attached.
                    if (bracketCloseIndex > 1)
                    {
                        // For "color:Red>x" the colon is at 5 and ">" at 9, so the name is "color"
                        // and the value is "Red".
                        var newBBCode = GetBBCode(bracket.Substring(0, bracket.IndexOf(":")));
                        string attachedValue = string.Empty;
                        if (bracket.Length > bracket.IndexOf(":") + 1)
                        {
                            attachedValue = bracket.Substring(0, bracket.IndexOf(close)).Substring(bracket.IndexOf(":") + 1);
                        }
                        UpdateBBCodeDictionary(localBBCodeDictionary, newBBCode, attachedValue);
                        extractedText = GetActualText(bracket);
                    }
                }
                else if (bracketCloseIndex > 0)
                {
                    // A plain opening tag is stored with an empty value.
                    UpdateBBCodeDictionary(localBBCodeDictionary, GetBBCode(bracket.Substring(0, bracketCloseIndex)));
                    extractedText = GetActualText(bracket);
                }
                if (!string.IsNullOrEmpty(extractedText))
                {
                    // The dictionary is cloned so that later tag changes don't alter pieces
                    // already added.
                    bbCodeData.Add(new BBCodeData(localBBCodeDictionary.Clone(), extractedText.UnescapeBBCharacters()));
                }
                else if (localBBCodeDictionary.ContainsKey(BBCode.br))
                {
                    // handle <br> case
                    bbCodeData.Add(new BBCodeData(localBBCodeDictionary.Clone(), string.Empty));
                }
                // A "<br>" applies only to the piece right after it; the next segment starts
                // without it.
                RemoveFromBBCodeDictionary(localBBCodeDictionary, BBCode.br);
            }
            return bbCodeData;
        }
        /// <summary>
        /// "\&gt;" is replaced before "\&lt;". Null or empty input gives an empty string.
        /// </summary>
        internal static string EscapeBBCharacters(this string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                return text.Replace(literalClose, escapedClose).Replace(literalOpen, escapedOpen);
            }
            return string.Empty;
        }
        internal static string UnescapeBBCharacters(this string text)
        {
            return text.Replace(escapedOpen, open).Replace(escapedClose, close);
        }
        /// <summary>
        /// For "b&gt;bold" returns "bold". A "&gt;" at index 0, or no "&gt;" at all, yields empty
        /// text.
        /// </summary>
        internal static string GetActualText(string text)
        {
            // return the text after the close bracket unless there is no close bracket.
            var closeIndex = text.IndexOf(close);
            if (closeIndex > 0)
            {
                return text.Substring(closeIndex + 1);
            }
            return string.Empty;
        }
        private static void UpdateBBCodeDictionary(Dictionary<BBCode, string> dictionary, BBCode newBBCode)
        {
            UpdateBBCodeDictionary(dictionary, newBBCode, string.Empty);
        }
        /// <summary>
        /// A repeated opening tag overwrites the stored value, so
        /// "&lt;color:Red&gt;&lt;color:Blue&gt;" leaves Blue. A single closing tag then removes it
        /// entirely.
        /// </summary>
        private static void UpdateBBCodeDictionary(Dictionary<BBCode, string> dictionary, BBCode newBBCode, string data)
        {
            if (dictionary.ContainsKey(newBBCode))
            {
                dictionary[newBBCode] = data;
            }
            else
            {
                dictionary.Add(newBBCode, data);
            }
        }
        private static void RemoveFromBBCodeDictionary(Dictionary<BBCode, string> dictionary, BBCode removeBBCode)
        {
            if (dictionary.ContainsKey(removeBBCode))
            {
                dictionary.Remove(removeBBCode);
            }
        }
        /// <summary>
        /// BBCode.none is passed to EnumUtils as the fallback for names it cannot match.
        /// </summary>
        internal static BBCode GetBBCode(string bbCode)
        {
            return (BBCode)EnumUtils.EnumValueOf(bbCode, typeof(BBCode), BBCode.none);
        }

        private static Dictionary<BBCode, string> Clone(this Dictionary<BBCode, string> dictionary)
        {
            return new Dictionary<BBCode, string>(dictionary);
        }
    }
}
