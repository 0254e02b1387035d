// Stand-in for EvlevexCSLoader.dll, the bank's loader of card-scheme and settlement files, which can't be had here.
// Load_CS loads each file saved for a job (in <CSLoader_Files>/<folder>/, the folder the loader's configuration file
// names for the job in a line "job=folder", else the job's own name) through the database function
// cs_loader.load_<job>(p_date, p_file_name, p_content) that knows that job's records, then moves the file, loaded or
// refused, into the job's backup/ folder.
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace EvlevexCSLoader
{
    public class EJCSLoader
    {
        public void Load_CS(string loader, string date, string job, out string result)
        {
            string folderName = job;
            if (File.Exists(loader))
                foreach (string line in File.ReadAllLines(loader))
                    if (line.StartsWith(job + "=")) folderName = line.Substring(job.Length + 1).Trim();
            string folder = Path.Combine(ConfigurationManager.AppSettings["CSLoader_Files"], folderName);
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
            if (files.Length == 0) { result = "No files to load for " + job; return; }
            string function = "cs_loader.load_" + Regex.Replace(job.ToLowerInvariant(), "[^a-z0-9_]", "_");
            string connection = DecryptLibrary.DecryptLibrary.DecryptData(ConfigurationManager.AppSettings["DBConnection"]);
            using (NpgsqlConnection conn = new NpgsqlConnection(connection))
            {
                conn.Open();
                foreach (string file in files)
                {
                    string refused = null;
                    using (NpgsqlCommand cmd = new NpgsqlCommand("select * from " + function + "(@d, @f, @c)", conn))
                    {
                        cmd.Parameters.AddWithValue("d", date ?? "");
                        cmd.Parameters.AddWithValue("f", Path.GetFileName(file));
                        cmd.Parameters.AddWithValue("c", File.ReadAllText(file, Encoding.GetEncoding("iso-8859-1")));
                        using (NpgsqlDataReader reader = cmd.ExecuteReader())
                        {
                            reader.Read();
                            if (Convert.ToInt32(reader["p_res_code"]) != 0) refused = reader["p_res_msg"].ToString();
                        }
                    }
                    // a refused file leaves the job's folder too, so that the next upload is not refused for it
                    try
                    {
                        string backup = Directory.CreateDirectory(Path.Combine(folder, "backup")).FullName;
                        File.Move(file, Path.Combine(backup, DateTime.Now.ToString("yyyyMMddHHmmss_") + Path.GetFileName(file)));
                    }
                    catch (Exception)
                    {
                        result = "Unable to Move Files to Backup folder!";
                        return;
                    }
                    if (refused != null) { result = refused; return; }
                }
            }
            result = "Process Completed Successfully!!";
        }
    }
}
