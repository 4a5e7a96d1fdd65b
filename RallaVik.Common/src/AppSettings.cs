using System.Configuration;

namespace RallaVik.Common
{
   /// <summary>
   /// Represents AppSettings from the config file.
   /// </summary>
   public static class AppSettings
   {
      /// <summary>
      /// Reads an app setting value from the .config file, falling
      /// back to the supplied default value (and not throwing an exception).
      /// </summary>
      /// <typeparam name="T">The expected type of the element.</typeparam>
      /// <param name="settingName">Name of the app setting.</param>
      /// <param name="defaultValue">A default value to use if the setting
      /// does not exist or cannot be read.</param>
      /// <returns></returns>
      public static T GetValue<T>(string settingName, T defaultValue) 
      {         
         // Any failure, such as a missing key or a value that will not convert to T, yields
         // defaultValue; no exception escapes.
         try
         {
            object val = reader.GetValue(settingName, typeof(T));
            T result = (T)val;
            return result;
         }
         catch 
         { 
            return defaultValue; 
         }
      }

      /// <summary>
      /// One reader is shared by all calls. Static fields are initialized before GetValue first
      /// runs.
      /// </summary>
      private static AppSettingsReader reader = new AppSettingsReader();
   }
}
