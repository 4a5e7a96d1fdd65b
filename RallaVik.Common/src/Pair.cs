using System;

namespace RallaVik.Common
{
   /// <summary>
   /// Two values held together, e.g. the display text and the value of a combo box entry.
   /// </summary>
   public class Pair<TFirst, TSecond>
   {  /// <summary>The name of the First property, for DisplayMember and ValueMember.</summary>
      public static readonly string FirstProperty="First";
      /// <summary>The name of the Second property, for DisplayMember and ValueMember.</summary>
      public static readonly string SecondProperty="Second";

      private TFirst first;
      private TSecond second;

      public Pair(TFirst first, TSecond second)
      {  this.first=first;
         this.second=second;
      }

      public TFirst First
      {  get { return first; }
      }

      public TSecond Second
      {  get { return second; }
      }
   }
}
