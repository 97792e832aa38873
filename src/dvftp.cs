using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace galrarel
{
    /// <summary>
    /// FTP client on FtpWebRequest, in the way MessageForm uploads. Remote names are relative to
    /// the host URI, e.g. new dvftp("ftp://host", ...).upload("regker/x", local) stores
    /// ftp://host/regker/x.
    /// </summary>
    public class dvftp
    {
        private string host;
        private string user;
        private string pass;

        public dvftp(string hostIP, string userName, string password)
        {
            host = hostIP;
            user = userName;
            pass = password;
        }

        private FtpWebRequest keres(string remote, string method)
        {
            FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(new Uri(host + "/" + remote));
            request.Credentials = new NetworkCredential(user, pass);
            request.Method = method;
            return request;
        }

        /// <summary>
        /// Deletes a remote file. A file that is not there (or any other refusal) is ignored, so
        /// an upload that follows the delete still runs.
        /// </summary>
        public void delete(string deleteFile)
        {
            try
            {
                FtpWebRequest request = keres(deleteFile, WebRequestMethods.Ftp.DeleteFile);
                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                response.Close();
            }
            catch (WebException)
            {
            }
        }

        /// <summary>
        /// Uploads a local file under the remote name. Errors are thrown to the caller.
        /// </summary>
        public void upload(string remoteFile, string localFile)
        {
            FtpWebRequest request = keres(remoteFile, WebRequestMethods.Ftp.UploadFile);
            using (var fileStream = File.OpenRead(localFile))
            using (var requestStream = request.GetRequestStream())
            {
                fileStream.CopyTo(requestStream);
                requestStream.Close();
            }
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            response.Close();
        }

        /// <summary>
        /// Downloads a remote file to a new local file. Errors are thrown to the caller.
        /// </summary>
        public void download(string remoteFile, string localFile)
        {
            FtpWebRequest request = keres(remoteFile, WebRequestMethods.Ftp.DownloadFile);
            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            using (Stream responseStream = response.GetResponseStream())
            using (FileStream fileStream = File.Create(localFile))
            {
                responseStream.CopyTo(fileStream);
            }
        }

        /// <summary>
        /// The names in a remote folder (NLST), one per entry, e.g. "regker". On any error the
        /// list is empty.
        /// </summary>
        public string[] directoryListSimple(string directory)
        {
            List<string> nevek = new List<string>();
            try
            {
                FtpWebRequest request = keres(directory, WebRequestMethods.Ftp.ListDirectory);
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string sor;
                    while ((sor = reader.ReadLine()) != null)
                    {
                        if (sor.Trim() != "")
                        {
                            nevek.Add(sor.Trim());
                        }
                    }
                }
            }
            catch (Exception)
            {
                nevek.Clear();
            }
            return nevek.ToArray();
        }
    }
}
