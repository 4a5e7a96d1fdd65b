using System;
using System.IO;

namespace RallaVik.Common
{
   /// <summary>
   /// Used for manipulation of exceptions.
   /// </summary>
   public static class ExceptionTool
   {
      /// <summary>
      /// Traverses the chain of exceptions and returns them as text.
      /// </summary>
      /// <param name="ex"></param>
      /// <returns></returns>
      public static string GetMessages(Exception ex)
      {
         // A single exception returns its Message as is. A chain returns one line per message,
         // outermost first, each ending in a newline.
         if (ex.InnerException==null)
         {
            return ex.Message;
         }
         else
         {
            StringWriter writer = new StringWriter();
            do
            {
               writer.WriteLine(ex.Message);
               ex = ex.InnerException;
            }
            while (ex != null);
            return writer.ToString();
         }
      }
   }
}
