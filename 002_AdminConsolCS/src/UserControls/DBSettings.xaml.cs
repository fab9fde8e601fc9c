/*
 * Creates or upgrades a SQL Server database from the scripts in the DBFiles folder. The
 * constructors seed the private fields, the form and DbOptions. The Create button copies the form
 * into DbOptions and calls CreateDB. CreateDB calls TestDB, which queries master to set isBDExist.
 * It then picks UpdateDB.sql or CreateDB.sql, rewrites the data path and the database name in the
 * script, splits it into batches on GO lines, and runs the batches on one connection. The outcome
 * is left as text in Result, and IsCreate marks success for the handlers of ConnectionEvent and
 * CloseEvent.
 */
using AdminConsolCS.Common;
using System;
using System.Data.SqlClient;
using System.Windows.Controls;
using System.Windows.Forms;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

namespace AdminConsolCS.UserControls
{
    /// <summary>
    /// Interaction logic for DBSettings.xaml
    /// </summary>
    public partial class DBSettings : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Server is set only by the constructors. The no-connection message uses this value, not
        /// what is typed in the box.
        /// </summary>
        private string Server;
        private string User;
        private string Password;
        private string DBName;
        private bool IsWinAuth;

        private SqlConnectionStringBuilder ConnStrBuilder = new SqlConnectionStringBuilder();
        /// <summary>
        /// Holds true when the database exists, false when master has no row for it, and null when
        /// the connection failed. It is never reset, so a later TestDB that returns early keeps the
        /// earlier value.
        /// </summary>
        private bool? isBDExist = null;

        /// <summary>
        /// Message for the caller: success, cancellation, a missing file or an error text. It is
        /// written only by the Create button.
        /// </summary>
        public string Result { get; set; }
        public Common.DBOptions DbOptions = null;

        /// <summary>
        /// Set to true only after every batch has run without an exception.
        /// </summary>
        public bool? IsCreate = null;

        public delegate void CloseEventHandler(object sender, bool? isClose);
        public event CloseEventHandler CloseEvent;

        public delegate void StartCreateEventHandler(object sender);
        public event StartCreateEventHandler StartCreateEvent;

        public delegate void ConnectionEventHandler(object sender, bool isCreate);
        public event ConnectionEventHandler ConnectionEvent;

        /// <summary>
        /// This constructor leaves DbOptions null, so the caller must assign it before the Create
        /// button is clicked.
        /// </summary>
        public DBSettings()
        {
            InitializeComponent();
        }

        public DBSettings(string server, string dbname, string user, string password, bool isWinAuth)
        {
            InitializeComponent();

            this.server.Text = server;
            Server = server;

            this.dbname.Text = dbname;
            DBName = dbname;

            this.user.Text = user;
            User = user;

            this.password.Password = password;
            Password = password;

            this.isWinAuth.IsChecked = isWinAuth;
            IsWinAuth = isWinAuth;

            DbOptions = new DBOptions();
            DbOptions.DBServer = Server;
            DbOptions.DBName = DBName;
            DbOptions.DBUser = User;
            DbOptions.DBPassword = Password;
            DbOptions.IsWinAuth=isWinAuth;
        }

        public DBSettings(DBOptions dbOptions)
        {
            InitializeComponent();

            this.DbOptions = dbOptions;

            this.server.Text = dbOptions.DBServer;
            Server = dbOptions.DBServer;

            this.dbname.Text = dbOptions.DBName;
            DBName = dbOptions.DBName;

            this.user.Text = dbOptions.DBUser;
            User = dbOptions.DBUser;

            this.password.Password = dbOptions.DBPassword;
            Password = dbOptions.DBPassword;

            this.isWinAuth.IsChecked = dbOptions.IsWinAuth;
            IsWinAuth = dbOptions.IsWinAuth;
        }

        /// <summary>
        /// Runs synchronously on the UI thread, including the folder dialog. ConnectionEvent and
        /// CloseEvent are raised with true whatever happened, so handlers must inspect Result and
        /// IsCreate.
        /// </summary>
        private void btnCreate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (StartCreateEvent != null)
                StartCreateEvent(this);

            DbOptions.DBServer = server.Text;
            DbOptions.DBName = dbname.Text;
            DbOptions.DBUser = user.Text;
            DbOptions.DBPassword = password.Password;
            // An indeterminate (null) check box keeps the previous IsWinAuth.
            if (isWinAuth.IsChecked != null && isWinAuth.IsChecked.HasValue)
                DbOptions.IsWinAuth = isWinAuth.IsChecked.Value;
            

            Result=CreateDB();

            if (ConnectionEvent != null)
                ConnectionEvent(this, true);

            if (CloseEvent != null)
                CloseEvent(this, true);
        }

        private void btnClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (CloseEvent != null)
                CloseEvent(this, true);
        }

        /// <summary>
        /// Checks whether DbOptions.DBName exists by pointing DbOptions at master and querying
        /// sys.databases by name. When the row is found, DBName is restored from the text box, so
        /// the update script later runs on the target database. When it is not found, DBName stays
        /// "master", so the creation script runs on a master connection.
        /// </summary>
        private void TestDB()
        {
            string nameToCheck = DbOptions.DBName;
            string sqlSelect = "SELECT 1 FROM master.sys.databases as dtb where name=@name";

            if (!string.IsNullOrWhiteSpace(DbOptions.DBServer))
            {
                if (!string.IsNullOrWhiteSpace(DbOptions.DBName))
                {
                    DbOptions.DBName = "master";
                    try
                    {
                        string connectionString = DbOptions.BuildConnString();

                        using (SqlConnection sConnection = new SqlConnection(connectionString))
                        {
                            sConnection.Open();
                            SqlCommand sCmd = new SqlCommand(sqlSelect, sConnection);
                            // The name is passed as a parameter, so it is never spliced into the
                            // SQL text.
                            sCmd.Parameters.AddWithValue("@name", nameToCheck);
                            object result = sCmd.ExecuteScalar();
                            sConnection.Close();

                            // ExecuteScalar returns null when no row matches, which means the
                            // database does not exist.
                            if (result == null)
                            {
                                this.isBDExist = false;
                            }
                            else
                            {
                                int tmpResult = 0;
                                if (int.TryParse(result.ToString(), out tmpResult))
                                {
                                    if (tmpResult == 1)
                                    {
                                        this.isBDExist = true;
                                        DbOptions.DBName = this.dbname.Text;
                                    }
                                }
                            }
                        }


                    }
                    catch (SqlException)
                    {
                        // A failed connection or query marks the state as unknown, and CreateDB
                        // then reports that there is no connection. DBName is left as "master".
                        this.isBDExist = null;
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is only logged, and isBDExist keeps its earlier
                        // value.
                        Helpers.WriteLog(ex, System.Diagnostics.EventLogEntryType.Information);
                    }
                }
            }
        }

        private string CreateDB()
        {
            string result = string.Empty;

            // The path is resolved from the process's current directory, not from the executable's
            // folder.
            string path_ = System.IO.Directory.GetCurrentDirectory();
            path_ = System.IO.Path.Combine(path_, "DBFiles");
            string script_path = System.IO.Path.Combine(path_, "CreateDB.sql");

            // Only CreateDB.sql is checked here. If UpdateDB.sql is missing, the outer catch
            // reports it through the exception message.
            if (System.IO.File.Exists(script_path))
            {


                #region Создание БД

                this.TestDB();

                if (this.isBDExist != null)
                {

                    try
                    {

                        string commandText = "";

                        if (System.IO.File.Exists(script_path))
                        {

                            #region Формирование скрипта

                            // Default data folder that the creation script is expected to contain
                            // literally; it is replaced with the chosen folder.
                            string pathToBD = @"C:\MELMERO\DATA";

                            if (this.isBDExist.Value)
                            {

                                script_path = System.IO.Path.Combine(path_, "UpdateDB.sql");

                                var fileQuery = new System.IO.FileInfo(script_path);
                                using (var fileStream = fileQuery.OpenText())
                                {
                                    commandText = fileStream.ReadToEnd();
                                }

                                result = string.Format("БД {0}/{1} обновлена.", DbOptions.DBServer, DbOptions.DBName);
                            }
                            else
                            {

                                var fileQuery = new System.IO.FileInfo(script_path);
                                using (var fileStream = fileQuery.OpenText())
                                {
                                    commandText = fileStream.ReadToEnd();
                                }

                                FolderBrowserDialog fbd = new FolderBrowserDialog()
                                {
                                    SelectedPath = pathToBD,
                                    Description = "Укажите местоположение файлов базы данных",
                                    ShowNewFolderButton = true
                                };


                                DialogResult fbdResult = fbd.ShowDialog();
                                // Cancelling the dialog returns before anything is run on the
                                // server.
                                string pathDB = @"C:\MELMERO\DATA";

                                if (fbdResult == DialogResult.OK)
                                {
                                    pathDB = fbd.SelectedPath;
                                }
                                else
                                {
                                    result = "Создание БД отменено";
                                    return result;
                                }

                                // The comparison ignores case, but Replace is case-sensitive. For
                                // example, choosing D:\Data turns every exact "C:\MELMERO\DATA"
                                // in the script into "D:\Data".
                                if (!pathDB.ToLower().Equals(pathToBD.ToLower()))
                                {
                                    commandText = commandText.Replace(pathToBD, pathDB);
                                }

                                result = string.Format("БД {0}/{1} создана.", DbOptions.DBServer, this.dbname.Text);

                            }

                            // установка имени создаваемой бд
                            commandText = commandText.Replace("epcis", this.dbname.Text);

                            // SqlCommand cannot execute GO, so the script is split on lines that
                            // hold only GO, in any case and with surrounding whitespace. Multiline
                            // makes ^ and $ match at each line, and the GO lines themselves are
                            // dropped.
                            string[] commandTextArr_ = System.Text.RegularExpressions.Regex.Split(
                                commandText, "^\\n*\\r*\\n*\\s*GO\\s*\\n*\\r*\\n*$",
                                System.Text.RegularExpressions.RegexOptions.IgnoreCase | 
                                System.Text.RegularExpressions.RegexOptions.Multiline);

                            #endregion

                            #region Создание БД

                            string connectionString_ = DbOptions.BuildConnString();

                            using (SqlConnection sql_connecction = new SqlConnection(connectionString_))
                            {
                                // i counts every segment, empty ones included, so it is the
                                // zero-based index of the failing segment. It is appended to the
                                // error text together with that segment's SQL.
                                int i = 0;
                                string commandTextTmp = "";
                                try
                                {
                                    sql_connecction.Open();
                                    foreach (string com in commandTextArr_)
                                    {
                                        commandTextTmp = com;
                                        // Blank segments, such as the text after a trailing GO,
                                        // are skipped.
                                        if (com.Trim() != "")
                                        {
                                            // The batches are not wrapped in a transaction, so the
                                            // ones run before a failure stay applied.
                                            SqlCommand sqlc = new SqlCommand(com, sql_connecction);
                                            sqlc.ExecuteNonQuery();
                                        }
                                        i++;
                                    }


                                    this.IsCreate = true;
                                    // Points DbOptions back at the new or updated database for the
                                    // ConnectionEvent handler.
                                    DbOptions.DBName = this.dbname.Text;


                                }
                                catch (Exception ex_)
                                {
                                    // The parts are joined with no separators: message, then batch
                                    // text, then index.
                                    result = ex_.Message + commandTextTmp + i.ToString();
                                }
                            }

                            #endregion


                        }
                        else
                        {
                            result = "Скрипт изменения БД отсутствует";
                        }

                    }
                    catch (Exception ex)
                    {
                        result = ex.Message;
                    }

                    #endregion

                }
                else
                {
                    result = string.Format("Нет соединения с сервером {0}!", Server);
                }

            }
            else
            {
                result = string.Format("Файл {0} \n не существует!", script_path);
            }

            return result;
        }

    }
}
