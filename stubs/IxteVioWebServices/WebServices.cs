// Stand-in for the vendor's licence and update web service; as a licence server it always refuses.
using System;
using System.ComponentModel;

namespace IxteVio.com.ixtevio.www;

/// <summary>
/// No server can be reached: every call completes at once with an error, so a caller's Completed
/// handler sees Error set and Result throws.
/// </summary>
public class WebServices
{
    public event GetLicenseIdCompletedEventHandler? GetLicenseIdCompleted;

    public event CheckForUpdateCompletedEventHandler? CheckForUpdateCompleted;

    public void GetLicenseIdAsync(Guid applicationId, string userName, string userEmail, string licenseType, string registrationKey, DateTime expiration, string version)
    {
        GetLicenseIdCompleted?.Invoke(this, new GetLicenseIdCompletedEventArgs(Refused()));
    }

    public void CheckForUpdateAsync(Guid licenseId, string version)
    {
        CheckForUpdateCompleted?.Invoke(this, new CheckForUpdateCompletedEventArgs(Refused()));
    }

    private static Exception Refused()
    {
        return new InvalidOperationException("The licence server refused the request.");
    }
}

public delegate void GetLicenseIdCompletedEventHandler(object sender, GetLicenseIdCompletedEventArgs e);

public delegate void CheckForUpdateCompletedEventHandler(object sender, CheckForUpdateCompletedEventArgs e);

public class GetLicenseIdCompletedEventArgs : AsyncCompletedEventArgs
{
    internal GetLicenseIdCompletedEventArgs(Exception error) : base(error, false, null)
    {
    }

    public Guid Result
    {
        get
        {
            RaiseExceptionIfNecessary();
            return Guid.Empty;
        }
    }
}

public class CheckForUpdateCompletedEventArgs : AsyncCompletedEventArgs
{
    internal CheckForUpdateCompletedEventArgs(Exception error) : base(error, false, null)
    {
    }

    public string Result
    {
        get
        {
            RaiseExceptionIfNecessary();
            return "";
        }
    }
}
