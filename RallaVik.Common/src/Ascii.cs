namespace RallaVik.Common
{
   /// <summary>
   /// ASCII control character constants.
   /// </summary>
   public class Ascii
   {  public const char NUL='\0';
      public const char SOH='\u0001';
      public const char STX='\u0002';
      public const char ETX='\u0003';
      public const char EOT='\u0004';

      /// <summary>
      /// Only constants live here; an instance holds no state.
      /// </summary>
      public Ascii()
      {}
   }
}
