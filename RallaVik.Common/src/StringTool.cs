using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Reflection;

namespace RallaVik.Common
{
   /// <summary>
   /// A collection of static functions that operate on C# strings.
   /// </summary>
   public static class StringTool
   {

      /// <summary>
      /// Adds a word to a sentence being built in a string builder.
      /// </summary>
      /// <param name="builder">The string builder with the sentence so far.  It will
      /// NOT terminate in a period, example, a single instance of "this is one.  Count Down!" 
      /// is allowed, i.e. you CAN have a period in your sentence.</param>
      /// <param name="word">The word to add to the builder.  If it is an empty string
      /// or null no action is taken.</param>
      public static void AddToSentence(StringBuilder builder, string word)
      {  if (word!=null && word.Length>0)
         {  if (builder.Length>0)
            {  builder.Append(" ");
            }
            // A null or empty word leaves the builder unchanged. A space is added only when the
            // builder already holds text.
            builder.Append(word);
         }
      }


      /// <summary>
      /// Adds a word to a sentence being built in a string builder.
      /// </summary>
      /// <param name="builder">The string builder with the sentence so far.  It will
      /// NOT terminate in a period, example, a single instance of "this is one.  Count Down!" 
      /// is allowed, i.e. you CAN have a period in your sentence.</param>
      /// <param name="word">The word to add to the builder.  If it is an empty string
      /// or null ALTERNATIVE (the second argument) is used instead</param>
      /// <param name="alternative">The alternative to add to the builder if WORD is 
      /// an empty string or null.  It may not be null or empty.</param>
      public static void AddToSentence(StringBuilder builder, 
         string word, string alternative)
      {  if (word==null || word.Length==0)
         {  word=alternative;
         }
         // The alternative is appended without a check; a null alternative appends nothing but may
         // still leave the separating space.
         if (builder.Length>0)
         {  builder.Append(" ");
         }
         builder.Append(word);
      }

      /// <summary>
      /// Adds the results of an object's ToString() method to a sentence.
      /// </summary>
      /// <param name="builder">The sentence builder with the sentence so far, 
      /// it may be null or an empty string, or null to mean nothing has been 
      /// added so far</param>
      /// <param name="obj">A non-null object to add to the sentence.  If it is null
      /// no action is taken.</param>
      public static void AddToSentence(StringBuilder builder, object obj)
      {  if (obj!=null)
         {  string s=obj.ToString();
            // Null objects are skipped, and so is any object whose ToString gives null or empty.
            AddToSentence(builder,s);
         }
      }

      /// <summary>
      /// Gets a word from a string, the Nth word, zero relative.
      /// </summary>
      /// <param name="index">Zero relative index of which word to get.</param>
      /// <param name="s">A string to get the word from.</param>
      /// <returns>A string that contains the requested word, empty if not found,
      /// or null.</returns>
      public static string GetWord(int index, string s)
      {
         StringBuilder builder=new StringBuilder();
         // Whitespace at the very start ends word 0 as empty: for " ab cd", index 0 gives "" and
         // index 1 gives "ab".
         bool inSpace=false;
         // Words are runs of non-whitespace. The loop stops once it has moved past the wanted
         // word.
         for (int wordIndex=0, i=0; i<s.Length && index>=wordIndex; i++)
         {
            if (inSpace)
            {  if (!Char.IsWhiteSpace(s,i))
               {  wordIndex++;
                  inSpace=false;
                  if (index==wordIndex)
                  {  builder.Append(s[i]);
                  }
               }
            }
            else if (Char.IsWhiteSpace(s,i))
            {  inSpace=true;
            }
            else if (index==wordIndex)
            {  builder.Append(s[i]);
            }
         }
         // Empty when the string has fewer words than requested; a null string throws.
         return builder.ToString();
      }

      /// <summary>
      /// Gets the "Nth" word in a string as an int.
      /// </summary>
      /// <param name="index">Zero relative index of the word to get.</param>
      /// <param name="s">A string to get the word from.</param>
      /// <returns>An int, or zero if the word could not be found.</returns>
      public static int GetIntWord(int index, string s)
      {  string word=GetWord(index,s);
         // An empty or non-numeric word gives 0, which cannot be told apart from a literal "0".
         return ToInt32(word);
      }

      /// <summary>
      /// Gets a word as a decimal, using the very liberal rules of <see cref="GetDecimal(string)"/>.
      /// </summary>
      /// <param name="index">Zero relative index of the word to get as a decimal.</param>
      /// <param name="s">A string to get the word from.</param>
      /// <returns>A decimal, or zero if the word could not be found or parsed.</returns>
      public static decimal GetDecimalWord(int index, string s)
      {  string word=GetWord(index,s);
         return GetDecimal(word);
      }

      /// <summary>
      /// Converts a string to a decimal with rather liberal semantics.
      /// </summary>
      /// <param name="s">The string to convert.</param>
      /// <param name="defaultValue">The default decimal to return, if the string could 
      /// not be parsed as a decimal.</param>
      /// <returns>A decimal.</returns>
      public static decimal GetDecimal(string s, decimal defaultValue)
      {  decimal result;
         // TryParse uses the current culture, so "1,5" and "1.5" may read differently depending on
         // the locale. Null gives defaultValue.
         if (decimal.TryParse(s,out result))
            return result;
         else
            return defaultValue;
      }

      /// <summary>
      /// Converts a string to a decimal with liberal semantics.
      /// </summary>
      /// <param name="s">The string to convert.</param>
      /// <returns>A decimal, zero if the string could not be parsed as a decimal.</returns>
      public static decimal GetDecimal(string s)
      {  return GetDecimal(s,0M);
      }

      /// <summary>
      /// Converts a Title Cased text (with no spaces) into a string with the
      /// proper spaces; For example "ILikeALittleCake" becomes
      /// "I Like A Little Cake".
      /// </summary>
      /// <param name="s">The TTitleCase string (no spaces).</param>
      /// <returns>A title cased string, with added spaces, i.e. "ILikeALittleCake" becomes
      /// "I Like A Little Cake".</returns>
      public static string SpacedTitleCase(string s)
      {  StringBuilder result=new StringBuilder();
         // Every uppercase letter after the first starts a new word, so runs of capitals split
         // too: "XMLFile" becomes "X M L File".
         for (int i=0; i<s.Length; i++)
         {  if (i>0 && Char.IsUpper(s,i))
               result.Append(' ');
            result.Append(s[i]);
         }
         return result.ToString();
      }

      /// <summary>
      /// Tells if a character is a vowel, in the English language.
      /// </summary>
      /// <param name="c">Char to test; assume lowercase if the character is
      /// a letter.</param>
      /// <returns>True if A, E, I, O, U, false otherwise</returns>
      public static bool IsEnglishVowel(char c)
      {  c=Char.ToLower(c);
         // The character has already been lowercased, so 'E' counts as a vowel too.
         switch (c)
         {
            case 'a': case 'e': case 'i': case 'o': case 'u': return true;
         }
         return false;
      }

      /// <summary>
      /// Gets the type of singular noun prefix that is grammatically
      /// correct for a word.
      /// </summary>
      /// <param name="word"></param>
      /// <returns>"a", or "an"</returns>
      public static string SingularNounPrefix(string word)
      {
         // Only the first character is checked; an empty word throws.
         if (IsEnglishVowel(word[0]))
            return "an";
         else
            return "a";
      }

      /// <summary>
      /// Gets a substring of a string, COUNT characters from the right,
      /// using all characters if COUNT is greater than or equal to the length of the
      /// string.
      /// </summary>
      /// <param name="s">A string.</param>
      /// <param name="count">A character count.</param>
      /// <returns>A string.</returns>
      public static string Right(string s, int count)
      {  if (s.Length<=count)
            return s;
         // Example: Right("abcdef", 2) is "ef". A count at or above the length returns s itself,
         // and a negative count throws.
         return s.Substring(s.Length-count,count);
      }

      /// <summary>
      /// Gets a substring of a string, COUNT characters from the left,
      /// using all characters if COUNT is greater than or equal to the length of the
      /// string.
      /// </summary>
      /// <param name="s">A string.</param>
      /// <param name="count">A character count.</param>
      /// <returns>A string.</returns>
      public static string Left(string s, int count)
      {  if (s.Length<=count)
            return s;
         // Example: Left("abcdef", 2) is "ab". The count rules are the same as for Right.
         return s.Substring(0,count);
      }

      /// <summary>
      /// Gets the remainder of the string, counting from the index provided
      /// to the length of the string.
      /// </summary>
      /// <param name="s">String to get the remainder from.</param>
      /// <param name="index">Zero-relative index of the first char to include 
      /// in the remainder.</param>
      /// <returns>The string, possibly empty, nver null.</returns>
      /// <exception cref="ArgumentException">When the index is past the range
      /// of valid indices of the string plus one (or the length of the string).</exception>
      public static string Remainder(string s, int index)
      {  if (index>=s.Length+1)
            throw new ArgumentException("The index "+index
               +" is larger than the string size.");
         else if (index==s.Length)
            return "";
         // An index equal to the length gives "", a larger index throws ArgumentException, and a
         // negative index throws from Substring.
         return s.Substring(index,s.Length-index);
      }

      /// <summary>
      /// Tells if a string variable is "defined" (has a value, i.e. not
      /// null or empty).
      /// </summary>
      /// <param name="s">A string variable.</param>
      /// <returns>true, false.</returns>
      public static bool IsDefined(this string s)
      {
         // " " counts as defined here; IsBlankOrNull treats whitespace as empty.
         return (s!=null && s.Length>0);
      }

      /// <summary>
      /// Tells if a string is null, empty, or nothing but whitespace characters.
      /// </summary>
      /// <param name="s">A C# string variable.</param>
      public static bool IsBlankOrNull(string s)
      {  if (s!=null)
         {  for (int i=0; i<s.Length; i++)
            {  if (!Char.IsWhiteSpace(s[i]))
                  return false;
            }
         }
         // Reached for null, empty or all-whitespace input.
         return true;
      }

      /// <summary>
      /// Tells if a string array contains a given string element,
      /// per the same rules for string comparison as provided by the
      /// String.Compare method (case insensitive when ignoreCase is true).
      /// </summary>
      /// <param name="stringArray">An array of strings.</param>
      /// <param name="s">Another string.</param>
      /// <param name="ignoreCase">true to ignore case</param>
      /// <returns>true, false.</returns>
      public static bool Contains(string[] stringArray, string s,
         bool ignoreCase)
      {  foreach (string element in stringArray)
            if (element!=null)
               if (String.Compare(element,s,ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)==0)
                  return true;
         return false;
      }

      /// <summary>
      /// Converts a string to an Int32 (int) or returns 0 if 
      /// the string could not be converted.
      /// </summary>
      /// <param name="value">A string that should be converted to an Int32.</param>
      /// <returns>An Int32, or 0 if the string could not be converted.</returns>
      public static int ToInt32(string value)
      {
         int result;
         // Null, empty, non-numeric or out-of-range text all give 0.
         if (Int32.TryParse(value, out result))
            return result;
         else
            return 0;
      }

      /// <summary>
      /// Converts a string to a DateTime using the invariant EN-US time format.
      /// </summary>
      /// <param name="value"></param>
      /// <param name="format"></param>
      /// <returns>A DateTime</returns>
      public static DateTime ToDateTime(string value, string format)
      {  DateTime time;
         // Failure is reported as DateTime.MinValue, not as an exception. The text must match the
         // format exactly, apart from extra whitespace.
         if (DateTime.TryParseExact(value,format,
            CultureInfo.InvariantCulture,DateTimeStyles.AllowWhiteSpaces,
            out time))
            return time;
         else
            return DateTime.MinValue;
      }

      /// <summary>
      /// Tells if a phrase contains a whole instance of a word, i.e. the word
      /// isn't imbedded inside of another word, like the word "and" being 
      /// imbedded in the word "sand".
      /// </summary>
      /// <param name="stringValue">String being tested.</param>
      /// <param name="word">A word (or another string) for which to find
      /// a instance in the aforementioned string.</param>
      /// <returns></returns>
      public static bool ContainsWholeWord(string stringValue, string word)
      {  if (IsDefined(stringValue) && IsDefined(word))
         {  word=word.ToLower();
            // Both sides are lowercased in the current culture, so matching ignores case.
            stringValue=stringValue.ToLower();
            int index=0;
            while (index>=0)
            {  index=stringValue.IndexOf(word,index);
               if (index>=0)
               {  int start=index;
                  int end=index+word.Length;
                  // The search resumes after a rejected match. In "sand and", the "and" at 1 is
                  // rejected because of the 's' before it, and the one at 5 is accepted.
                  index=end;
                  // Any character other than a letter or digit, including '_' and punctuation,
                  // counts as a word boundary.
                  if (start>0)
                  {  if (Char.IsLetterOrDigit(stringValue,start-1))
                        continue;
                  }
                  if (end<stringValue.Length)
                  {  if (Char.IsLetterOrDigit(stringValue,end))
                        continue;
                  }
                  return true;
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Converts text with multiple lines into text with a single line.
      /// </summary>
      /// <param name="text">The multiple line text to convert.</param>
      /// <returns>Single line text.</returns>
      public static string ConvertToOneLine(string text)
      {
         // CRLF is replaced first so each pair becomes one space, not two. A lone CR is left in
         // place.
         text = text.Replace("\r\n", " ");
         text = text.Replace('\n', ' ');
         return text;
      }

      /// <summary>
      /// Combines several lines of text into a text "block" with lines
      /// of text.
      /// </summary>
      /// <param name="lines">One or more strings.</param>
      /// <returns></returns>
      public static string CombineLines(params string[] lines)
      {  StringWriter writer=new StringWriter();
         // Every line, the last one included, ends with Environment.NewLine; a null entry yields
         // an empty line.
         foreach (string line in lines)
         {  writer.WriteLine(line);
         }
         return writer.ToString();
      }

      /// <summary>
      /// Computes the common prefix to two strings.
      /// </summary>
      /// <param name="s1">A string.</param>
      /// <param name="s2">A strring.</param>
      /// <returns>A non-empty string, or null if no common prefix exists.</returns>
      public static string GetCommonPrefix(string s1, string s2)
      {  int i=0;
         for (; i<s1.Length && i<s2.Length; i++)
         {  if (s1[i]!=s2[i])
               break;
         }
         // Null rather than "" when the first characters differ or either string is empty. ("abc",
         // "abd") gives "ab".
         if (i==0)
            return null;
         else
            return s1.Substring(0,i);
      }

      /// <summary>
      /// Converts a value between 0-15 into a hex character.
      /// </summary>
      /// <param name="nibble">The value to convert to a character.</param>
      /// <returns>A character.</returns>
      public static char GetHexChar(int nibble)
      {  if (nibble<10)
            return (char)(nibble+0x30);
         else
            return (char)(nibble-10+0x41);
      }

      /// <summary>
      /// Converts a value between 0-15 into a hex character.
      /// </summary>
      /// <param name="nibble">The value to convert to a character.</param>
      /// <returns>A character.</returns>
      [CLSCompliant(false)]
      public static char GetHexChar(uint nibble)
      {  return GetHexChar((int)nibble);
      }

      /// <summary>
      /// Converts a value between 0-15 into a hex character.
      /// </summary>
      /// <param name="nibble">The value to convert to a character.</param>
      /// <returns>A character.</returns>
      [CLSCompliant(false)]
      public static char GetHexChar(ulong nibble)
      {  return GetHexChar((int)nibble);
      }

      /// <summary>
      /// Converts a byte (numerical) value to hex text, 2 characters,
      /// i.e. "7F".
      /// </summary>
      /// <param name="byteValue">The value to convert to text.</param>
      /// <returns>A string.</returns>
      public static string GetHex(byte byteValue)
      {  int i=(int)byteValue;
         StringBuilder result=new StringBuilder(2);
         // Example: 0x7F gives '7' from the high nibble and 'F' from the low one. Leading zeros
         // are kept, so 0x05 is "05", and the letters are uppercase.
         result.Append(GetHexChar((i>>4)&0xF));
         result.Append(GetHexChar(i&0xF));
         return result.ToString();
      }

      /// <summary>
      /// Converts a short (numerical) value to hex text, 4 characters,
      /// i.e. "2F7F".
      /// </summary>
      /// <param name="shortValue">The value to convert to text.</param>
      /// <returns>A string.</returns>
      [CLSCompliant(false)]
      public static string GetHex(ushort shortValue)
      {  int i=(int)shortValue;
         StringBuilder result=new StringBuilder(4);
         // Same nibble order, most significant first, giving exactly four digits.
         result.Append(GetHexChar((i>>12)&0xF));
         result.Append(GetHexChar((i>>8)&0xF));
         result.Append(GetHexChar((i>>4)&0xF));
         result.Append(GetHexChar(i&0xF));
         return result.ToString();
      }

      /// <summary>
      /// Converts an int32 (numerical) value to hex text, 8 characters,
      /// i.e. "34572F7F".
      /// </summary>
      /// <param name="value">The value to convert to text.</param>
      /// <returns>A string.</returns>
      [CLSCompliant(false)]
      public static string GetHex(uint value)
      {  StringBuilder result=new StringBuilder(8);
         // Each shift is masked to 0x0F, which keeps the narrowing cast in GetHexChar within 0 to
         // 15.
         result.Append(GetHexChar((value>>28)&0x0F));
         result.Append(GetHexChar((value>>24)&0x0F));
         result.Append(GetHexChar((value>>20)&0x0F));
         result.Append(GetHexChar((value>>16)&0x0F));
         result.Append(GetHexChar((value>>12)&0x0F));
         result.Append(GetHexChar((value>>8)&0x0F));
         result.Append(GetHexChar((value>>4)&0x0F));
         result.Append(GetHexChar(value&0x0F));
         return result.ToString();
      }

      /// <summary>
      /// Converts an int64 (numerical) value to hex text, 16 characters,
      /// i.e. "3432572F31674567".
      /// </summary>
      /// <param name="value">The value to convert to text.</param>
      /// <returns>A string.</returns>
      [CLSCompliant(false)]
      public static string GetHex(ulong value)
      {  StringBuilder result=new StringBuilder(16);
         result.Append(GetHexChar((value>>60)&0x0F));
         result.Append(GetHexChar((value>>56)&0x0F));
         result.Append(GetHexChar((value>>52)&0x0F));
         result.Append(GetHexChar((value>>48)&0x0F));
         result.Append(GetHexChar((value>>44)&0x0F));
         result.Append(GetHexChar((value>>40)&0x0F));
         result.Append(GetHexChar((value>>36)&0x0F));
         result.Append(GetHexChar((value>>32)&0x0F));
         result.Append(GetHexChar((value>>28)&0x0F));
         result.Append(GetHexChar((value>>24)&0x0F));
         result.Append(GetHexChar((value>>20)&0x0F));
         result.Append(GetHexChar((value>>16)&0x0F));
         result.Append(GetHexChar((value>>12)&0x0F));
         result.Append(GetHexChar((value>>8)&0x0F));
         result.Append(GetHexChar((value>>4)&0x0F));
         result.Append(GetHexChar(value&0x0F));
         return result.ToString();
      }

      /// <summary>
      /// Converts a byte array to a sequence of hex bytes of the form
      /// "34 F7 D1 AB 00", etc.
      /// </summary>
      /// <param name="data">The byte array.</param>
      /// <returns>A string of space-separated hex bytes.</returns>
      public static string GetHex(byte[] data, int count)
      {  StringBuilder result=new StringBuilder(count*3);
         // count must not exceed data.Length. Bytes are separated by spaces, but a line break
         // replaces the space before every 32nd byte, so 33 bytes give a line of 32 and a line of
         // 1.
         for (int i=0; i<count; i++)
         {  if (i>0)
            {  if (i%32==0)
                  result.Append(Environment.NewLine);
               else
                  result.Append(' ');
            }
            result.Append(GetHex(data[i]));
         }
         return result.ToString();
      }

      /// <summary>
      /// Converts a hex digit to a nibble (0-15), 0 for unrecognized hex digits.
      /// </summary>
      /// <param name="hexChar">A char like '0', '9', 'a, 'B', etc.</param>
      /// <returns>A nibble.</returns>
      public static byte GetNibbleFromHex(char hexChar)
      {  // Convert, upper, or lowercase to (binary) uppercase
         // Anything that is not 0 to 9 or A to F maps to 0, so "G1" reads as 0x01 and bad input is
         // not reported.
         hexChar=Char.ToUpper(hexChar);
         if (hexChar>='A' && hexChar<='F')
            return (byte)((hexChar-'A')+10);
         else if (hexChar>='0' && hexChar<='9')
            return (byte)(hexChar-'0');
         else
            return 0;
      }

      /// <summary>
      /// Gets a byte formatted as two hex chars, "F4", etc.
      /// </summary>
      /// <param name="hexString">A string containing "AAFFF" etc.</param>
      /// <param name="startIndex">Index into hexString to start with, the string
      /// consumes two chars, i.e. 2 hex digits are consumed to form a byte.</param>
      /// <returns>A byte.</returns>
      public static byte GetByteFromHex(string hexString, int startIndex)
      {  byte high=GetNibbleFromHex(hexString[startIndex]);
         byte low=GetNibbleFromHex(hexString[startIndex+1]);
         // Example: "F4" gives (15 << 4) | 4 = 0xF4, which is 244. startIndex+1 must lie inside
         // the string.
         return (byte)((high<<4)|(low));
      }

      /// <summary>
      /// Makes a copy of a string array with all elements trimmed.
      /// Elements that are null are unchanged (remain null).
      /// </summary>
      /// <param name="stringArray"></param>
      /// <returns></returns>
      public static string[] Trim(string[] stringArray)
      {  string[] trimmedArray=new string[stringArray.Length];
         // Returns a new array; the input is left untouched.
         for (int i=0; i<trimmedArray.Length; i++)
         {  if (stringArray[i]!=null)
            {  trimmedArray[i]=stringArray[i].Trim();
            }
         }
         return trimmedArray;
      }

      /// <summary>
      /// Sets properties on an object given a block of text that specifies
      /// the properties and their values in the property=value form, comma
      /// or semicolon spearated.
      /// </summary>
      /// <param name="obj">An object on which to set properties.</param>
      /// <param name="valuesString">Text in the form "someproperty=value, myproperty = value",
      /// etc.</param>
      /// <exception cref="RallaVikException">When properties cannot be set as specified.</exception>
      public static void SetProperties(object obj, string valuesString)
      {  string[] pairs=valuesString.Split(new char[]{',',';'});
         // The separators are fixed, so values cannot contain ',', ';' or '='. An empty input or a
         // trailing separator yields an empty pair, which throws.
         foreach (string pair in pairs)
         {  string[] nameValue=pair.Split(new char[]{'='});
            if (nameValue.Length!=2)
               throw new RallaVikException("Invalid name value pair specification: "+
                  pair);
            string name=nameValue[0].Trim();
            string value=nameValue[1].Trim();
            // Spaces inside the name are dropped and the lookup ignores case, so "max count"
            // matches a property named MaxCount.
            name=name.Replace(" ","");
            PropertyInfo property=obj.GetType().GetProperty(name,
               BindingFlags.Instance|BindingFlags.IgnoreCase|BindingFlags.Public);
            if (property==null)
               throw new RallaVikException("Unknown configuration property: "+
                  nameValue[0]);
            // Only properties marked with ConfigurationStringItemAttribute may be set this way.
            object[] attributes=property.GetCustomAttributes(typeof(ConfigurationStringItemAttribute),true);
            if (attributes.Length>0)
            {
               // Pairs are applied in order, so a failure leaves the earlier properties already
               // set.
               SetProperty(obj,property,value);
            }
            else
               throw new RallaVikException("Setting of the "+nameValue[0]+
                  " property is not supported.");
         }
      }

      private static void SetProperty(object obj, PropertyInfo property,
         string value)
      {  string errorMessage=null;
         // Parse and setter exceptions are wrapped with the property name and value. int parsing
         // uses the current culture.
         try
         {  if (property.PropertyType==typeof(string))
               property.SetValue(obj,value,null);
            else if (property.PropertyType==typeof(int))
            {  int i=int.Parse(value);
               property.SetValue(obj,i,null);
            }
            else if (property.PropertyType==typeof(bool))
            {  value=value.Trim().ToLower();
               // Accepts true or yes and false or no, in any case.
               if (value=="true" || value=="yes")
                  property.SetValue(obj,true,null);
               else if (value=="false" || value=="no")
                  property.SetValue(obj,false,null);
               else
                  errorMessage="A value of '"+value+"' failed to be "+
                    "interpreted as a boolean.";
            }
            else
               errorMessage="Setting of "+
                  property.PropertyType.Name+" properties is not supported.";
         }
         catch (Exception ex)
         {  throw new RallaVikException("Failed to set property "+property.Name+" to "+
               value+".",ex);
         }
         // Thrown outside the try so that these messages are not wrapped a second time.
         if (errorMessage!=null)
            throw new RallaVikException(errorMessage);
      }

      /// <summary>
      /// Strips the carriage return (\r) characters from a string.
      /// </summary>
      /// <param name="text">Text from which to strip the CR chars.</param>
      /// <returns>To modified text.</returns>
      public static string StripCarriageReturns(string text)
      {  StringBuilder builder=new StringBuilder(text.Length);
         for (int i=0; i<text.Length; i++)
         {  char c=text[i];
            // Only a CR directly before an LF is dropped: "a\r\nb\rc" becomes "a\nb\rc".
            if (c=='\r' && i+1<text.Length && text[i+1]=='\n')
            {
            }
            else
            {
               builder.Append(c);
            }
         }
         return builder.ToString();
      }

      /// <summary>
      /// Adds a carriage return before each line feed that lacks one.
      /// </summary>
      /// <param name="text"></param>
      /// <returns></returns>
      public static string AddCarriageReturns(string text)
      {  char lastChar='\0';
         StringBuilder builder=new StringBuilder(text.Length);
         for (int i=0; i<text.Length; i++)
         {  char c=text[i];
            // Example: "a\nb\r\nc" becomes "a\r\nb\r\nc". Existing pairs are left alone, so
            // running it twice changes nothing. lastChar starts as '\0', so a leading LF also gets
            // a CR.
            if (c=='\n' && lastChar!='\r')
            {
               builder.Append('\r');
            }
            builder.Append(c);
            lastChar=c;
         }
         return builder.ToString();
      }

      /// <summary>
      /// Converts an object with an int ToString() to an int - otherwise
      /// 0.  It returns 0 if the object is null as well.
      /// </summary>
      /// <param name="obj">An object that is expected to be zero or an int formatted as
      /// text.</param>
      /// <returns>An int.</returns>
      public static int ToInt32(object obj)
      {  if (obj==null)
            return 0;
         // Goes through ToString, so a boxed 5 gives 5 but a boxed 5.5 gives 0.
         return ToInt32(obj.ToString());
      }
   }
}
