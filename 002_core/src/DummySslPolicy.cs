using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// Registers the SSL certificate validation policy for .NET.
/// </summary>
public class DummySslPolicy
{
  public static void Register()
  {
    ServicePointManager.ServerCertificateValidationCallback += ValidateRemoteCertificate;
  }

  public static bool ValidateRemoteCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
  {
    // Accepts a certificate only when .NET reported no policy errors. The handler is added with
    // +=, so each Register call adds another copy.
    return sslPolicyErrors == SslPolicyErrors.None;
  }
}
