using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;

namespace RallaVik.Common
{
   /// <summary>
   /// Static methods used to work with enumerations (<see cref="System.Enum"/>).
   /// </summary>
   public class EnumTool
   {
      /// <summary>
      /// Option tables are cached by enum Type. Two threads may build the same table at once; the
      /// last store wins. The returned dictionaries are shared, so changing one changes every later
      /// result for that type.
      /// </summary>
      private static Hashtable tables = Hashtable.Synchronized(new Hashtable());

      /// <summary>
      /// The name of the key member of the option tables.
      /// </summary>
      public static readonly string DisplayMember="Key";

      /// <summary>
      /// The name of the value member of the option tables.
      /// </summary>
      public static readonly string ValueMember="Value";

      /// <summary>
      /// Gets a (Value/Key pair) collection of all the enumeration values of
      /// a specified enumeration.
      /// </summary>
      /// <param name="enumeration">An instance of the enumeration.</param>
      /// <returns>The key is the name of the enumeration value, with blanks provided
      /// in the name per the char case semantics.  The value is the value itself.
      /// </returns>
      public static IDictionary GetOptionTable(Enum enumeration)
      {
         Type enumType = enumeration.GetType();
         return GetOptionTable(enumType);
      }

      /// <summary>
      /// Gets all the enumeration values, as a key/value conllection given only a
      /// type (of the enumeration).
      /// </summary>
      /// <param name="enumType">The Type of the enumeration to retrieve.</param>
      /// <returns></returns>
      public static IDictionary GetOptionTable(Type enumType)
      {
         if (enumType==null)
            throw new ArgumentNullException("enumType");
         if (!enumType.IsEnum)
            throw new ArgumentException("Not an enum type","enumType");

         IDictionary table=(IDictionary)tables[enumType];
         if (table==null)
         {  FieldInfo[] fields=enumType.GetFields(BindingFlags.Static|BindingFlags.Public);
            // ListDictionary keeps insertion order, so entries follow the order in which GetFields
            // returns them.
            table=new ListDictionary();
            foreach (FieldInfo field in fields)
            {  object value=Enum.Parse(enumType,field.Name,true);
               // Example: a member named DarkBlue gets the key "Dark Blue".
               string title=StringTool.SpacedTitleCase(field.Name);
               table.Add(title,value);
            }
            tables[enumType]=table;
         }
         return table;
      }

      /// <summary>
      /// Gets the name of the enumeration value as a typical user readable title, 
      /// with blanks inserted as per the char case semantics.
      /// </summary>
      /// <param name="value"></param>
      /// <returns></returns>
      public static string GetEnumTitle(Enum value)
      {
         return StringTool.SpacedTitleCase(value.ToString());
      }
   }
}
