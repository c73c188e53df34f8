/*
 * Uploads a DataTable to an FTP server as pipe-delimited text with no header row, encoded as
 * UTF-8: it connects an FTPConnection, converts the table with File.ToCSV, then sends the bytes as
 * remoteFileName.
 */
using System.Text;
using System.Data;
using EnterpriseDT.Net.Ftp;

namespace BRIDEVEL.Clases.Utilidades
{
    public class FTP
    {
        public FTP()
        { 
        }

        public static void SendDataTableToFTP(string server, string user, string password, DataTable data, string remoteFileName)
        {
            var _client = new FTPConnection();
            _client.ServerAddress = server;
            _client.UserName = user;
            _client.Password = password;

            _client.Connect();

            string contents = File.ToCSV(data, "|", false);
            var array = System.Text.Encoding.UTF8.GetBytes(contents);

            _client.UploadByteArray(array, remoteFileName);
            _client.Close();
        }
    }
}
