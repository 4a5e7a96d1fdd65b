using System;

using RallaVik.Serialization;

namespace RallaVik.Data
{
    /// <summary>
    /// RallaVik.Data classes support interaction between client and server side applications in the RallaVik environment.
    /// The <see cref="RallaVikConnection"/> wrapper is used in conjunction with the <see cref="EntityValue"/> wrapper to
    /// enable client side applications to communicate with server classes represented by the RallaVik.Server.Entities and 
    /// RallaVik.Server.Metascripts namespaces. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// RallaVik.Data is based upon a flexible messaging framework where a <see cref="RallaVikConnection"/> instance wraps
    /// the additional functionality available over the underlying connection and also opens the session over which the
    /// client application can communicate with the server. The connection is not specific to particular entities and 
    /// a RallaVik object value is represented by the instance of an <see cref="EntityValue"/> wrapper.
    /// </para>
    /// 
    /// <para>
    /// There are two types of communication that occur in the RallaVik framework:
    /// <list type="number">
    ///     <item>Single message communications between two processing node's message dispatchers.</item>
    ///     <item>Multiple peer messaging sessions where detailed collaboration is required.</item>
    /// </list>
    /// </para>
    /// 
    /// <para>
    /// The <see cref="EntityValue"/> instance uses single message communication to setup and query the system. The
    /// <see cref="RallaVikConnection"/> uses multiple peer messaging sessions to handle detailed collaboration
    /// requirements that required to propagate values back to the client, to run on-demand <see cref="Metascript"/>
    /// instances and to support debugging capabilities.
    /// </para>
    /// </remarks>
    ///	<example>
    ///	The following example illustrates a client utility which reads the value of an entity.
    ///	<code>
    ///	using System;
    ///
    ///	using RallaVik.Data;
    ///	using RallaVik.Common;
    ///
    ///	namespace RallaVik.Examples
    ///	{
    ///	    class ReadValue
    ///     {
    ///	        [STAThread]
    ///		    static void Main(string[] args)
    ///         {
    ///			    try
    ///                 {
    ///                     var connection = new RallaVikConnection("localhost", "student", "password");
    ///
    ///                     EntityValue simpleValue = connection.CreateValue("SIMPLE.PV");
    ///                     Console.WriteLine("Value of SIMPLE.PV = " + simpleValue.DecimalValue);
    ///
    ///                     EntityValue comments = connection.CreateValue("SIMPLE.COMMENTS");
    ///                     Console.WriteLine("Value of SIMPLE.COMMENTS = " + comments.StringValue);
    ///
    ///                     EntityValue engineeringUnits = connection.CreateValue("SIMPLE.EU");
    ///                     Console.WriteLine("Value of SIMPLE.EU = " + engineeringUnits.StringValue);
    ///
    ///                     EntityValue direction = connection.CreateValue("SIMPLE.DIRECT");
    ///                     Console.WriteLine("Value of SIMPLE.DIRECT = " + direction.StringValue);
    ///				}
    ///			    catch (RallaVikException e)
    ///                {
    ///				    Console.Error.WriteLine(e.Message);
    ///			    }
    ///         }
    ///	    }
    ///	}
    ///	</code>
    ///	</example>
    class NamespaceDoc
    {

    }
}
