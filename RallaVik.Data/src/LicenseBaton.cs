/*
 * Holds one license borrowed over a MetaServerConnection: Borrow obtains a baton ID, Renew extends
 * it and Release returns it, each sending a LicenseRequest built from the same license name, share
 * ID and borrow period.
 */
using RallaVik.Data.Messages;

namespace RallaVik.Data
{
  public class LicenseBaton
  {
    uint batonID;
    readonly string shareID;
    readonly string licenseName;
    readonly int borrowPeriodSeconds;

    public LicenseBaton(MetaServerConnection inConnection, string inLicenseName, string inShareID, int inBorrowPeriod)
    {
      Connection = inConnection;
      licenseName = inLicenseName;
      shareID = inShareID;
      borrowPeriodSeconds = inBorrowPeriod;
    }

    /// <summary>
    /// The stored uint is cast to int, so IDs above int.MaxValue wrap to negative values in an
    /// unchecked context.
    /// </summary>
    public int BatonID
    {
      get { return (int)batonID; }
    }

    public MetaServerConnection Connection
    {
      get;
      set;
    }
    

    public bool Borrow()
    {
      bool returnValue = false;
      LicenseRequest message = LicenseRequest.CreateBorrowRequest(licenseName, shareID, (uint)borrowPeriodSeconds);
      LicenseReply reply = Connection.GetLicenseReplyFromServer(message);
      // The reply's baton is stored even when it is zero, so a failed borrow leaves batonID at
      // zero for later Renew or Release calls.
      batonID = reply.Baton;
      if (reply.Baton != 0)
        returnValue = true;
      return returnValue;
    }

    public bool Renew()
    {
      bool returnValue = false;
      LicenseRequest message = LicenseRequest.CreateRenewMessage(batonID, licenseName, shareID, (uint)borrowPeriodSeconds);
      LicenseReply reply = Connection.GetLicenseReplyFromServer(message);
      batonID = reply.Baton;
      if (batonID != 0)
        returnValue = true;
      return returnValue;
    }

    public bool Release()
    {
      LicenseRequest message = LicenseRequest.CreateReleaseRequest(batonID, licenseName, shareID);
      LicenseReply reply = Connection.GetLicenseReplyFromServer(message);
      return reply.LicensedValueValid;
    }
  }
}
