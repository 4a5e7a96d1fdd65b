using System;

namespace RallaVik.Common
{
   /// <summary>
   /// Represents the product that's being run.
   /// </summary>
   public class ProductInfo
   {  // Environment variables passed into RallaVik/SpectraView by the install shortcuts
      /// <summary>
      /// All state here is static and shared by the whole process; the constants are only names of
      /// environment variables, and nothing in this class reads them.
      /// </summary>
      public const string CONFIG_DIR_ENV="MACRODIR";
      public const string ENGDIR_ENV="ENGDIR";
      public const string EZENGDIR_ENV="EZENGDIR";

      private static string macrodir;
      private static bool spectraview;

      /// <summary>
      /// Stores a reference used to tell the system where the root
      /// config (text) directory is, for a project.  For example,
      /// this could be set to the product's versioned folder in the
      /// user's application data directory.
      /// </summary>
      public static string Macrodir
      {
         get { return ProductInfo.macrodir; }
         set { ProductInfo.macrodir = value; }
      }

      /// <summary>
      /// Tells if the user has specified a "CONFIG" reference (i.e.
      /// the MACRODIR environment variable).
      /// </summary>
      public static bool IsMacrodirDefined
      {
         // False for both null and empty, so an empty MACRODIR value counts as not defined.
         get { return StringTool.IsDefined(macrodir); }
      }


      /// <summary>
      /// Tells if the running product is SpectraView or not.
      /// </summary>
      public static bool IsSpectraView
      {
         // IsSpectraView and IsRallaVik share one flag, so setting either one also sets the
         // other. The flag defaults to false.
         get { return spectraview; }
         set { spectraview = value; }
      }

      /// <summary>
      /// Tells if the running product is RallaVik or not.
      /// </summary>
      public static bool IsRallaVik
      {
         get { return !spectraview; }
         set { spectraview = !value; }
      }
      
      /// <summary>
      /// Gets the name of the product that's running.
      /// </summary>
      public static string ProductName
      {
         get
         {
            // Every brand-specific getter reads the same flag, so the flag must be set before any
            // of them is read.
            if (!IsSpectraView)
               return "RallaVik";
            else
               return "SpectraView";
         }
      }

      /// <summary>
      /// Gets the company that distributes the product.
      /// </summary>
      public static string Company
      {
         get
         {
            if (!IsSpectraView)
               return "Brightfield Labs";
            else
               return "Oakridge Instruments";
         }
      }

      /// <summary>
      /// Gets the email support address for the product.
      /// </summary>
      public static string Email
      {
         get
         {
            if (!IsSpectraView)
               return "support@brightfield.example";
            else
               return "support@oakridge.example";
         }
      }

      /// <summary>
      /// Gets the URL for the product.
      /// </summary>
      public static string Url
      {
         get
         {
            if (!IsSpectraView)
               return "www.brightfield.example";
            else
               return "www.oakridge.example";
         }
      }

      /// <summary>
      /// Gets the phone number one can call for support for the product.
      /// </summary>
      public static string Phone
      {
         // Same value for both brands.
         get { return "N/A"; }
      }

   }
}
