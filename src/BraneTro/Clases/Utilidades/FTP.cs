/*
 * Sends a DataTable to an FTP server as text: it connects with the given credentials, converts the
 * rows with File.ToCSV using "|" and no header, encodes the text as UTF-8, uploads it under
 * remoteFileName and then closes the connection.
 */
using System.Text;
using EnterpriseDT.Net.Ftp;
using System.Data;

namespace BraneTro.Clases.Utilidades
{
    public class FTP
    {
        public FTP()
        {
        }

        public static void SendDataTableToFTP(string server, string user, string password, DataTable data, string remoteFileName) { 
            FTPConnection fTPConnection = new FTPConnection();

            fTPConnection.ServerAddress = server;
            fTPConnection.UserName = user;
            fTPConnection.Password = password;
            fTPConnection.Connect();

            string ctn = File.ToCSV(data, "|", false);

            // Encoding.UTF8.GetBytes writes no byte-order mark, so the uploaded file starts
            // directly with the first data row.
            byte[] buf = System.Text.Encoding.UTF8.GetBytes(ctn);
            fTPConnection.UploadByteArray(buf, remoteFileName);
            fTPConnection.Close();
        }
    }

}
