/*
 * A file name paired with its content as a byte array.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface IDownloadContent {
    string FileName { get; }
    byte[] Content { get; }
  }
}
