/*
 * Downloads one URL to a local file through WebClient, with credentials that are given once when
 * the object is built.
 */
namespace GarriVel.GraphicsAmplifier.UpgradeService.Classes
{
  using System;
  using System.Net;
  public class WebClientWrapperClass : WebClientWrapper
  {
    #region Constructors

    public WebClientWrapperClass()
    {
    }

    public WebClientWrapperClass(ICredentials networkcredentials)
    {
      credentials = networkcredentials;
    }


    #endregion

    #region Methods
    /// <summary>
    /// Any exception during the download is caught and turned into false, so the caller only learns
    /// success or failure. With the parameterless constructor, credentials stay null.
    /// </summary>
    public bool DownloadFile(string httpAddress, string destinationFileName)
    {
      try
      {
        var webclient = new WebClient();
        webclient.Credentials = credentials;
        webclient.DownloadFile(httpAddress, destinationFileName);
        return true;
      }
      catch(Exception)
      {
        return false;
      }
    }

    #endregion

    #region Fields
    private readonly ICredentials credentials;

    #endregion

  }
}
