/*
 * Wraps SSH.NET password logins to one host for SFTP file transfer, running remote commands over
 * SSH, pruning old remote folders and counting folder entries. Each operation method opens its own
 * short-lived SftpClient or SshClient from the stored host, port, user and password, so no
 * connection is kept between calls. Most failures are caught, written to the _Logs buffer and
 * turned into a false return or a zero count rather than thrown. ExecCommand and LimitRemoteFolder
 * share a handshake: a shell command creates result.txt in the remote working folder when it is
 * done, an SFTP loop polls for that file once a second, copies it and a log file through the local
 * assembly folder, and then removes them on both sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Renci.SshNet;
using System.IO;
using Renci.SshNet.Sftp;
using System.Threading;

namespace Ssh
{
    /// <summary>
    /// Holds the connection settings and two text buffers: Result, filled only by ExecCommand, and
    /// Logs, appended to by every operation method. The methods share _Logs, _Result and fixed
    /// local temp file names, with no locking.
    /// </summary>
    public class Ssh
    {
        /// <summary>
        /// Folder of the executing assembly, with no trailing separator. ExecCommand and
        /// LimitRemoteFolder put their temporary ssh_*.txt copies here.
        /// </summary>
        private string _WorkFolder;
        private string _Host, _Username, _Password;
        /// <summary>
        /// Name passed to System.Text.Encoding.GetEncoding on connect by UploadFolder,
        /// DownloadFile, the command methods and the SFTP listings. UploadFile always uses
        /// windows-1251, and WaitingConnection and the cleanup clients set no encoding. An unknown
        /// name makes GetEncoding throw inside the method's try, so the call logs the error and
        /// fails.
        /// </summary>
        private string _Encoding = "UTF-8";
        /// <summary>
        /// Keeps its value from one ExecCommand to the next and changes only when a later call
        /// finds result.txt.
        /// </summary>
        private string _Result = "";
        /// <summary>
        /// Timestamped messages pile up here from every method until the Logs getter is read.
        /// </summary>
        private string _Logs = "";


        public string Result
        {
            get { return _Result; }
        }
        public string Logs
        {
            get
            {
                // Reading Logs returns everything since the previous read and empties the buffer,
                // so a second read straight after returns an empty string.
                string L = _Logs;
                _Logs = "";
                return L;
            }
        }

        /// <summary>
        /// Write-only. The name is resolved only when a method next connects, so a bad name fails
        /// there, not here.
        /// </summary>
        public string Encoding { set { _Encoding = value; } }
        private int _Port;

        /// <summary>
        /// Number of one-second polls ExecCommand and LimitRemoteFolder make for the marker file
        /// before giving up. The
        /// loop checks after the counter passes this value, so it runs about Timeout + 2 times (12
        /// for the default 10).
        /// </summary>
        public int Timeout = 10;

        ///<summary>
        ///Конструктор; содержит параметры для подключения к SSH/SFTP серверу
        ///</summary>
        ///<param name="Host">IP адрес</param>              
        ///<param name="Port">Порт для подключения</param>
        ///<param name="Username">Пользователь</param>
        ///<param name="Password">Пароль</param>
        public Ssh(string Host, int Port, string Username, string Password)
        {
            _Host = Host;
            _Port = Port;
            _Username = Username;
            _Password = Password;
            // Assembly.Location gives the full path of this DLL, for example C:\app\Ssh.dll, which
            // the next lines reduce to C:\app.
            _WorkFolder = Assembly.GetExecutingAssembly().Location;
            // Everything from the last directory separator onward is cut off, so the folder has no
            // trailing separator.
            int Index = _WorkFolder.LastIndexOf(Path.DirectorySeparatorChar);
            _WorkFolder = _WorkFolder.Remove(Index);
        }
        ///<summary>
        ///Подключение по протоколу Sftp к серверу возможно через заданый промежуток времени
        ///</summary>
        ///<param name="TimeoutConnection">Время превышения попыток подключения после подключения, возращается true</param>
        public bool WaitingConnection(int TimeoutConnection)
        {
            // Cicle keeps the loop running and R holds the answer. One SftpClient is reused for
            // every attempt and disposed when the loop ends.
            bool Cicle = true;
            bool R = false;
            using (var sftp = new SftpClient(new PasswordConnectionInfo(_Host, _Port, _Username, _Password)))
            {
                int I = 0;
                do
                {
                    try
                    {
                        // A refused or unreachable connection makes Connect throw. The catch turns
                        // that into a wait message and the loop tries again on the next pass.
                        sftp.Connect();
                        if (sftp.IsConnected)
                        {
                            R = true;
                            Cicle = false;
                            _Logs += string.Format("{0} Соединение установлено\n", DateTime.Now.ToString());
                        }
                    }
                    catch (Exception)
                    {
                        _Logs += string.Format("{0} Ждем {1} секунду\n", DateTime.Now.ToString(), I);
                    }
                    // The one-second pause also runs after a success, so even an immediate
                    // connection returns after about a second.
                    Thread.Sleep(1000);
                    //Превышение времени ожидания
                    if (I > TimeoutConnection)
                    {
                        Cicle = false;
                        R = false;
                        _Logs += string.Format("{0} Превышено время ожидания установки соединения\n", DateTime.Now.ToString());
                    }
                    I++;
                } while (Cicle);
            }
            // True only when a Connect succeeded before the limit was passed. The client has
            // already been disposed by the using block at this point.
            return R;
        }

        ///<summary>
        ///Копирование файла из текущей системы в файл на сервере по протоколу Sftp. Кодировка стандартная Windows-1251
        ///</summary>
        ///<param name="LoadFileName">Полное имя файла для загрузки с указанием пути</param>              
        ///<param name="UploadFileName">Полное имя файла для выгрузки с указанием пути</param>
        public bool UploadFile(string LoadFileName, string UploadFileName)
        {
            // Starts true and is cleared by either failure path. The log lines mark each stage so
            // a false return can be traced in Logs.
            bool result = true;

            // Setup SSH connection information
            using (var sftp = new SftpClient(new PasswordConnectionInfo(_Host, _Port, _Username, _Password)))
            {
                try
                {
                    _Logs += string.Format("{0} Подключаюсь, чтоб копировать файл {1} в {2}\n", DateTime.Now.ToString(), LoadFileName, UploadFileName);
                    // Fixed to windows-1251 here, so the Encoding property has no effect on this
                    // method.
                    sftp.ConnectionInfo.Encoding = System.Text.Encoding.GetEncoding("windows-1251");
                    sftp.Connect();
                    // The else branch covers a Connect that returns without an error yet is not
                    // connected. A refused connection throws instead and lands in the catch.
                    if (sftp.IsConnected)
                    {
                        _Logs += string.Format("{0} Подключились, начинаю копировать файл {1} в {2}\n", DateTime.Now.ToString(), LoadFileName, UploadFileName);
                        // FileMode.Open needs the local file to exist. A missing file throws and
                        // is logged by the catch as a failed upload.
                        using (var fileStream = new FileStream(LoadFileName, FileMode.Open))
                        {
                            // A 4096-byte transfer buffer, the same size UploadFolder uses.
                            sftp.BufferSize = 4096;
                            // The remote path's parent folder is not created here. It has to exist
                            // on the server already.
                            sftp.UploadFile(fileStream, UploadFileName);
                        }
                        _Logs += string.Format("{0} Файл {1} скопирован в {2}\n", DateTime.Now.ToString(), LoadFileName, UploadFileName);
                    }
                    else
                    {
                        result = false;
                        _Logs += string.Format("{0} Ошибка при подключении по протоколу Sftp к серверу: {1}\n", DateTime.Now.ToString(), _Host);
                    }
                }
                catch (Exception e)
                {
                    result = false;
                    _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                    _Logs += string.Format("Объект: {0}\n", e.Source);
                    _Logs += string.Format("Вызовы: {0}\n", e.StackTrace);
                    _Logs += string.Format("Детали обьекта: {0}\n", e.TargetSite.ToString());
                }
            }
            return result;
        }
        ///<summary>
        ///Копирование папки на сервер по протоколу Sftp. Кодировка задается свойством Encoding
        ///</summary>
        ///<param name="LoadFolderName">Полное имя папки для загрузки с указанием пути До папки</param>              
        ///<param name="UploadFolderName">Локальный путь на сервере до загруженой папки на сервер</param>
        public bool UploadFolder(string LoadFolderName, string UploadFolderName, bool Rename = false)
        {
            // Works in two phases. First it walks the local tree and pairs each local folder with
            // a remote path, then it connects once and recreates the folders and files in that
            // order.
            bool result = true;

            List<string> ItemsFolders; // содержит локальные имена папок
            List<string> ItemsCopys; // содержит пути папок на сервере
            List<string> ItemsPathFolders; // содержит полный путь до папок
            // Scratch list for the parts of a split path. Its last element is always the name
            // being used.
            List<string> Items;
            string PathItem;
            string PathFolder;

            // Сбор всех имен папок и файлов из папки
            ItemsFolders = new List<string>();
            ItemsCopys = new List<string>();
            ItemsPathFolders = new List<string>();
            Items = new List<string>();
            // Index 0 of ItemsFolders and ItemsCopys is the root pair. Both lists grow together,
            // so the same index always links a local folder to its remote path.
            ItemsFolders.Add(LoadFolderName);
            ItemsPathFolders.Add(LoadFolderName);
            // The list is reused for every split below, so it is cleared before each new path.
            Items.Clear();
            // The last part of the source path (split on either separator) is the folder name used
            // on the server. Empty parts are dropped, so a trailing separator does not leave an
            // empty name.
            Items.AddRange(LoadFolderName.Split(new string[] { @"\", "/" }, StringSplitOptions.RemoveEmptyEntries));
            // With Rename the root folder is uploaded as UploadFolderName itself; otherwise it
            // goes inside it. Example: C:\data sent to /home/u gives /home/u/data, or just /home/u
            // with Rename.
            if (Rename)
            {
                PathItem = UploadFolderName;
            }
            else
            {
                PathItem = UploadFolderName + "/" + Items[Items.Count - 1];
            }
            ItemsCopys.Add(PathItem);
            // Breadth-first walk: ItemsPathFolders is a queue of folders still to scan, so every
            // parent comes before its children in ItemsFolders. The upload loop relies on that
            // order when it creates remote folders.
            do
            {
                // Takes the front of the queue. The same string is in ItemsFolders, which lets
                // IndexOf below find the parent's remote path.
                PathFolder = ItemsPathFolders[0];
                ItemsPathFolders.RemoveAt(0);
                // This walk runs before the try block, so a missing or unreadable local folder
                // throws to the caller instead of being logged.
                string[] Folders = Directory.GetDirectories(PathFolder);
                foreach (string Folder in Folders)
                {
                    // A trailing separator is added to subfolder paths. The empty last part is
                    // later removed by RemoveEmptyEntries, so the name is still found.
                    ItemsFolders.Add(Folder + Path.DirectorySeparatorChar);
                    ItemsPathFolders.Add(Folder + Path.DirectorySeparatorChar);
                    Items.Clear();
                    Items.AddRange(Folder.Split(new string[] { @"\", "/" }, StringSplitOptions.RemoveEmptyEntries));
                    // The subfolder lands inside its parent's remote folder.
                    string sm = ItemsCopys[ItemsFolders.IndexOf(PathFolder)] + "/" + Items[Items.Count - 1];
                    // Example: C:\data\a is stored as C:\data\a\ and paired with /home/u/data/a.
                    // When it is taken from the queue, its child b is paired with
                    // /home/u/data/a/b.
                    ItemsCopys.Add(sm);
                }
            } while (ItemsPathFolders.Count > 0);

            // Setup SSH connection information
            using (var sftp = new SftpClient(new PasswordConnectionInfo(_Host, _Port, _Username, _Password)))
            {
                try
                {
                    // Here the Encoding property decides how remote names are sent.
                    sftp.ConnectionInfo.Encoding = System.Text.Encoding.GetEncoding(_Encoding);
                    sftp.Connect();
                    if (sftp.IsConnected)
                    {
                        _Logs += string.Format("{0} Начинаю копировать папку: {1} в папку: {2} на сервере: {3}\n",
                        DateTime.Now.ToString(), LoadFolderName, UploadFolderName, _Host);
                        // i walks ItemsCopys in step with the foreach over ItemsFolders.
                        int i = 0;
                        foreach (string ItemsFolder in ItemsFolders)
                        {
                            // Breadth-first order means each parent folder is created before its
                            // children. Any error here ends the whole upload through the catch,
                            // and whatever was already copied stays on the server.
                            sftp.CreateDirectory(ItemsCopys[i]);
                            // Only the files directly in this folder are read here; each subfolder
                            // gets its own pass of the loop.
                            string[] Files = Directory.GetFiles(ItemsFolder);
                            foreach (string File in Files)
                            {
                                // Items is not cleared here, but AddRange appends, so the last
                                // element is still this file's name.
                                Items.AddRange(File.Split(new string[] { @"\", "/" }, StringSplitOptions.RemoveEmptyEntries));
                                using (var fileStream = new FileStream(File, FileMode.Open))
                                {
                                    sftp.BufferSize = 4096;
                                    sftp.UploadFile(fileStream, ItemsCopys[i] + "/" + Items[Items.Count - 1]);
                                }
                            }
                            i++;
                        }
                        _Logs += string.Format("{0} Папка {1} скопирована\n", DateTime.Now.ToString(), LoadFolderName);
                    }
                    else
                    {
                        result = false;
                        _Logs += string.Format("{0} Ошибка при подключении по протоколу Sftp к серверу: {1}\n", DateTime.Now.ToString(), _Host);
                    }
                }
                catch (Exception e)
                {
                    result = false;
                    _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                    _Logs += string.Format("Объект: {0}\n", e.Source);
                    _Logs += string.Format("Вызовы: {0}\n", e.StackTrace);
                    _Logs += string.Format("Детали обьекта: {0}\n", e.TargetSite.ToString());
                }
            }
            return result;
        }
        ///<summary>
        ///Загрузка файла с сервера по протоколу Sftp. Кодировка задается свойством Encoding
        ///</summary>
        ///<param name="DownloadFileName">Файл для загрузки</param>
        ///<param name="SaveFileName">Файл для сохранения</param> 
        public bool DownloadFile(string DownloadFileName, string SaveFileName)
        {
            // Connects with the Encoding property, streams the remote file into a newly created
            // local file, and removes the local file if anything throws.
            bool result = true;
            using (var sftp = new SftpClient(new PasswordConnectionInfo(_Host, _Port, _Username, _Password)))
            {
                try
                {
                    sftp.ConnectionInfo.Encoding = System.Text.Encoding.GetEncoding(_Encoding);
                    sftp.Connect();
                    if (sftp.IsConnected)
                    {
                        // File.Create truncates an existing file, so no old bytes outlast a shorter
                        // download.
                        using (var fileStream = File.Create(SaveFileName))
                        {
                            sftp.DownloadFile(DownloadFileName, fileStream);
                        }
                        _Logs += string.Format("{0} Файл {1} скопирован в {2}\n", DateTime.Now.ToString(), DownloadFileName, SaveFileName);
                    }
                    else
                    {
                        result = false;
                        _Logs += string.Format("{0} Ошибка при подключении по протоколу Sftp к серверу: {1}\n", DateTime.Now.ToString(), _Host);
                    }
                }
                catch (Exception e)
                {
                    result = false;
                    _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                    _Logs += string.Format(" Объект: {0}\n", e.Source);
                    _Logs += string.Format(" Вызовы: {0}\n", e.StackTrace);
                    _Logs += string.Format(" Детали обьекта: {0}\n", e.TargetSite.ToString());
                    // Runs for any exception, including one raised before File.Create. So a file
                    // that was already at SaveFileName is deleted as well. File.Delete does not
                    // throw for a file that is absent.
                    File.Delete(SaveFileName);
                }
            }
            return result;
        }
        ///<summary>
        ///Выполнение команды SSH, завершает сессию сразу
        ///</summary>
        ///<param name="command">Кпманда</param>
        public bool NohupExecCommand(string command)
        {
            bool result = true;
            using (var ssh = new SshClient(new PasswordConnectionInfo(_Host, _Port, _Username, _Password)))
            {
                try
                {
                    ssh.ConnectionInfo.Encoding = System.Text.Encoding.GetEncoding(_Encoding);
                    ssh.Connect();
                    if (ssh.IsConnected)
                    {
                        _Logs += string.Format("{0} Начинаю выполнять комманду: {1} на сервере: {2}\n",
                             DateTime.Now.ToString(), command, _Host);
                        // nohup and the trailing & leave the command running in the background
                        // after the session closes. This call returns without its output or exit
                        // status, so true only means the command was sent. Example: sleep 60 is
                        // sent as nohup sleep 60 2>&1 &.
                        ssh.RunCommand("nohup " + command + " 2>&1 &");
                        ssh.Disconnect();
                    }
                    else
                    {
                        result = false;
                        _Logs += string.Format("{0} Ошибка при подключении по протоколу SSH к серверу: {1}\n", DateTime.Now.ToString(), _Host);
                    }
                }
                catch (Exception e)
                {
                    result = false;
                    _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                    _Logs += string.Format(" Объект: {0}\n", e.Source);
                    _Logs += string.Format(" Вызовы: {0}\n", e.StackTrace);
                    _Logs += string.Format(" Детали обьекта: {0}\n", e.TargetSite.ToString());
                }
            }
            return result;
        }

        ///<summary>
        ///Выполнение команды SSH, ожидает выполнения команды и формирует в папке пользователя файл ответ
        ///</summary>
        ///<param name="command">Кпманда</param>
        public bool ExecCommand(string command)
        {
            // Three stages run in order, each on its own connection: start the command, poll for
            // its marker file, then clean up the remote and local copies. Any failing stage clears
            // result, but the later stages still run.
            bool Cicle = true;
            bool result = true;

            // The start, polling and cleanup clients all share this one connection info.
            var connectionInfo = new PasswordConnectionInfo(_Host, _Port, _Username, _Password);
            using (var ssh = new SshClient(connectionInfo))
            {
                try
                {
                    ssh.ConnectionInfo.Encoding = System.Text.Encoding.GetEncoding(_Encoding);
                    ssh.Connect();
                    if (ssh.IsConnected)
                    {
                        _Logs += string.Format("{0} Начинаю выполнять комманду: {1} на сервере: {2}\n",
                             DateTime.Now.ToString(), command, _Host);
                        // The command's stdout and stderr are appended to Logs.txt. Only after it
                        // ends does touch create result.txt, the marker the poll loop waits for.
                        // Example: ls becomes nohup ls>>Logs.txt 2>&1; touch result.txt &.
                        ssh.RunCommand("nohup " + command + @">>Logs.txt 2>&1; touch result.txt &");
                        ssh.Disconnect();
                    }
                    else
                    {
                        result = false;
                        _Logs += string.Format("{0} Ошибка при подключении по протоколу SSH к серверу: {1}\n", DateTime.Now.ToString(), _Host);
                    }
                }
                catch (Exception e)
                {
                    result = false;
                    _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                    _Logs += string.Format(" Объект: {0}\n", e.Source);
                    _Logs += string.Format(" Вызовы: {0}\n", e.StackTrace);
                    _Logs += string.Format(" Детали обьекта: {0}\n", e.TargetSite.ToString());
                }
            }

            // i counts polls for the Timeout check. The loop runs whatever the start stage
            // returned.
            int i = 0;
            // Ожидание выполнения команды, проверяем наличие файла в корне пользователя
            do
            {
                // A fresh SFTP connection is opened each second. A failed connect or listing stops
                // the wait at once and fails the call.
                using (var sftp = new SftpClient(connectionInfo))
                {
                    try
                    {
                        sftp.ConnectionInfo.Encoding = System.Text.Encoding.GetEncoding(_Encoding);
                        sftp.Connect();
                        if (sftp.IsConnected)
                        {
                            //Проверям наличие файла
                            var files = sftp.ListDirectory(sftp.WorkingDirectory);
                            // Only an exact, case-sensitive match on the name result.txt counts.
                            foreach (var file in files)
                            {
                                // Файл существует
                                if (file.Name == "result.txt")
                                {
                                    // The remote file is copied to ssh_result.txt in the assembly
                                    // folder and read back from there. The fixed names and the
                                    // literal backslash separator are shared by every call.
                                    using (var fileStream = File.OpenWrite(_WorkFolder + "\\ssh_result.txt"))
                                    {
                                        sftp.DownloadFile("result.txt", fileStream);
                                    }
                                    FileStream FS = new FileStream(_WorkFolder + "\\ssh_result.txt", FileMode.Open);
                                    StreamReader SR = new StreamReader(FS);
                                    // When touch creates result.txt it leaves it empty, so _Result
                                    // is usually empty here and is replaced below by the server
                                    // log.
                                    _Result = SR.ReadToEnd();
                                    FS.Close();

                                    using (var fileStream = File.OpenWrite(_WorkFolder + "\\ssh_Logs.txt"))
                                    {
                                        // Logs.txt holds the command's own output from the >>
                                        // redirect, including errors through 2>&1.
                                        sftp.DownloadFile("Logs.txt", fileStream);
                                    }
                                    string log = "";
                                    FS = new FileStream(_WorkFolder + "\\ssh_Logs.txt", FileMode.Open);
                                    SR = new StreamReader(FS);
                                    log = SR.ReadToEnd();
                                    // The server log is added to Logs in parentheses, whatever it
                                    // contains.
                                    _Logs += "   Лог работы команды на сервере (" + log + ")\n";
                                    // Example: if the command printed ok and result.txt is empty,
                                    // Result becomes ok. A non-empty result.txt wins over the log.
                                    if (_Result == "")
                                    {
                                        _Result = log;
                                    }
                                    FS.Close();

                                    // Clearing Cicle ends the outer poll loop after this pass's
                                    // one-second sleep.
                                    Cicle = false;
                                    sftp.Disconnect();
                                    break;
                                }
                            }
                            sftp.Disconnect();
                        }
                        else
                        {
                            // A connect that returns but is not connected also ends the wait, with
                            // a false result.
                            Cicle = false;
                            result = false;
                            _Logs += string.Format("{0} Ошибка при подключении по протоколу Sftp для проверки статуса к серверу: {1}\n", DateTime.Now.ToString(), _Host);
                        }
                    }
                    catch (Exception e)
                    {
                        Cicle = false;
                        result = false;
                        _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                        _Logs += string.Format(" Объект: {0}\n", e.Source);
                        _Logs += string.Format(" Вызовы: {0}\n", e.StackTrace);
                        _Logs += string.Format(" Детали обьекта: {0}\n", e.TargetSite.ToString());
                    }
                }
                Thread.Sleep(1000);
                if (i > Timeout)
                {
                    // A timeout leaves _Result as the previous call set it, because only a found
                    // marker sets it.
                    Cicle = false;
                    result = false;
                    _Logs += string.Format("{0} Превышено время ожидания работы комнды {1} на сайте: {2}\n",
                         DateTime.Now.ToString(), command, _Host);
                }
                i++;
            } while (Cicle);
            // This line is logged whether the wait ended by success, error or timeout.
            _Logs += string.Format("{0} Комманда {1} выполнена\n", DateTime.Now.ToString(), command);

            // Очистим папку от файла с результатом
            using (var ssh = new SshClient(connectionInfo))
            {
                try
                {
                    // The Encoding property is not applied to this cleanup client.
                    ssh.Connect();
                    if (ssh.IsConnected)
                    {
                        // Both removals run in the background, so RunCommand returns without
                        // waiting for them. A missing file only makes rm fail on the server, and
                        // that failure is not checked.
                        ssh.RunCommand("nohup rm result.txt &");
                        ssh.RunCommand("nohup rm Logs.txt &");
                        ssh.Disconnect();
                    }
                    else
                    {
                        result = false;
                        _Logs += string.Format("{0} Ошибка при подключении по протоколу SSH для удаления файлов результата к серверу: {1}\n",
                             DateTime.Now.ToString(), _Host);
                    }
                }
                catch (Exception e)
                {
                    result = false;
                    _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                    _Logs += string.Format(" Объект: {0}\n", e.Source);
                    _Logs += string.Format(" Вызовы: {0}\n", e.StackTrace);
                    _Logs += string.Format(" Детали обьекта: {0}\n", e.TargetSite.ToString());
                }
            }
            // Удаление файлов ssh с диска
            try
            {
                // File.Delete does not throw when the file is absent, as after a timeout. The
                // catches cover errors such as a locked file.
                File.Delete(_WorkFolder + "\\ssh_result.txt");

            }
            catch (Exception e)
            {
                result = false;
                _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                _Logs += string.Format(" Объект: {0}\n", e.Source);
                _Logs += string.Format(" Вызовы: {0}\n", e.StackTrace);
                _Logs += string.Format(" Детали обьекта: {0}\n", e.TargetSite.ToString());
            }

            try
            {
                File.Delete(_WorkFolder + "\\ssh_Logs.txt");
            }
            catch (Exception e)
            {
                result = false;
                _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                _Logs += string.Format(" Объект: {0}\n", e.Source);
                _Logs += string.Format(" Вызовы: {0}\n", e.StackTrace);
                _Logs += string.Format(" Детали обьекта: {0}\n", e.TargetSite.ToString());
            }
            return result;
        }

        ///<summary>
        ///Выполнение команды SSH, ожидает выполнения команды и формирует в папке пользователя файл ответ. Команда "rm -R Имя папки"
        ///</summary>
        ///<param name="Folder">Папка на удалении, которая желает оставить старые папки</param>
        ///<param name="LimitFolder">Количество папок в папке Folder, остальные до этого количества удаляться, относительно даты</param>
        public bool LimitRemoteFolder(string Folder, int LimitFolder)
        {
            // Keeps the LimitFolder most recently written subfolders of Folder and deletes the
            // rest one at a time. It uses the same result.txt handshake as ExecCommand, but with a
            // lowercase logs.txt.
            bool Cicle = true;
            bool result = true;
            // Full remote paths of the folders to remove. The listing stage fills it and the
            // deletion stage works through it.
            List<string> ForDeletedFolders = new List<string>();

            // Заполнение списка папок для удаления
            int Number;
            // i ends as the number of folders kept, which the last log line reports.
            int i = 0;
            PasswordConnectionInfo connectionInfo = new PasswordConnectionInfo(_Host, _Port, _Username, _Password);
            SftpClient sftp = new SftpClient(connectionInfo);
            try
            {
                sftp.ConnectionInfo.Encoding = System.Text.Encoding.GetEncoding(_Encoding);
                sftp.Connect();
                if (sftp.IsConnected)
                {
                    _Logs += string.Format("{0} Начинаю удалять старые папки на сервере: {1} в папке: {2} до количества: {3}\n",
                         DateTime.Now.ToString(), _Host, Folder, LimitFolder);
                    // Newest first by LastWriteTime, so counting down the list keeps the newest
                    // folders and marks the oldest. Only directories other than . and .. are
                    // counted; plain files are ignored.
                    var files = sftp.ListDirectory(Folder).OrderByDescending(SftpFile => SftpFile.LastWriteTime);
                    Number = 1;
                    foreach (var file in files)
                    {
                        if (file.IsDirectory && file.Name != "." && file.Name != "..")
                        {
                            // Example: with five folders and LimitFolder 3, Number 1 to 3 are kept
                            // (i = 3) and 4 and 5 are queued. With two folders, i = 2 and nothing
                            // is deleted. With LimitFolder 0 or less, every folder is queued and i
                            // stays 0.
                            if (Number > LimitFolder)
                            {
                                ForDeletedFolders.Add(Folder + "/" + file.Name);
                            }
                            else
                            {
                                i = Number;
                            }
                            Number++;
                        }
                    }
                    sftp.Disconnect();
                }
                else
                {
                    result = false;
                    _Logs += string.Format("{0} Ошибка при подключении по протоколу Sftp к серверу: {1}\n", DateTime.Now.ToString(), _Host);
                }
            }
            catch (Exception e)
            {
                result = false;
                _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                _Logs += string.Format("Объект: {0}\n", e.Source);
                _Logs += string.Format("Вызовы: {0}\n", e.StackTrace);
                _Logs += string.Format("Детали обьекта: {0}\n", e.TargetSite.ToString());
            }
            finally
            {
                if (sftp != null)
                {
                    sftp.Dispose();
                }
            }

            // Удаление папок
            foreach (var D in ForDeletedFolders)
            {
                // Each folder gets its own command, wait and cleanup. A logged failure on one
                // folder does not stop the loop.
                connectionInfo = new PasswordConnectionInfo(_Host, _Port, _Username, _Password);
                using (var ssh = new SshClient(connectionInfo))
                {
                    try
                    {
                        // The command carries the folder name in the same encoding as the listing.
                        ssh.ConnectionInfo.Encoding = System.Text.Encoding.GetEncoding(_Encoding);
                        ssh.Connect();
                        if (ssh.IsConnected)
                        {
                            // The path is wrapped in single quotes, and each quote inside it
                            // becomes '\'' (close, escaped quote, reopen), so spaces and shell
                            // characters stay literal. Example: /srv/it's becomes '/srv/it'\''s'.
                            // Only touch's output is redirected to logs.txt, so errors from rm are
                            // not captured.
                            ssh.RunCommand(@"nohup rm -R '" + D.Replace("'", @"'\''") + @"'; touch result.txt>>logs.txt 2>&1 &");
                            ssh.Disconnect();
                        }
                        else
                        {
                            result = false;
                            _Logs += string.Format("{0} Ошибка при подключении по протоколу SSH к серверу: {1}\n", DateTime.Now.ToString(), _Host);
                        }
                    }
                    catch (Exception e)
                    {
                        result = false;
                        _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                        _Logs += string.Format("Объект: {0}\n", e.Source);
                        _Logs += string.Format("Вызовы: {0}\n", e.StackTrace);
                        _Logs += string.Format("Детали обьекта: {0}\n", e.TargetSite.ToString());
                    }
                }
                // log keeps the downloaded logs.txt text for the report below. It stays empty if
                // the marker never appears.
                string log = "";
                Cicle = true;
                // Polls once per second for result.txt after each deletion, until it appears or the
                // counter passes Timeout, as ExecCommand does.
                int Wait = 0;
                // Unlike ExecCommand, a failed connect or listing here does not stop the wait. It
                // fails the call and keeps polling until the marker appears or Timeout passes.
                do
                {
                    using (var sftp2 = new SftpClient(connectionInfo))
                    {
                        try
                        {
                            sftp2.ConnectionInfo.Encoding = System.Text.Encoding.GetEncoding(_Encoding);
                            sftp2.Connect();
                            if (sftp2.IsConnected)
                            {
                                //Проверяем наличие файла
                                var files = sftp2.ListDirectory(sftp2.WorkingDirectory);
                                foreach (var file in files)
                                {
                                    // Файл существует
                                    if (file.Name == "result.txt")
                                    {
                                        using (var fileStreamResult = File.OpenWrite(_WorkFolder + "\\ssh_result.txt"))
                                        {
                                            sftp2.DownloadFile("result.txt", fileStreamResult);
                                        }
                                        FileStream FSResult = new FileStream(_WorkFolder + "\\ssh_result.txt", FileMode.Open);
                                        StreamReader SRResult = new StreamReader(FSResult);
                                        SRResult.ReadToEnd();
                                        FSResult.Close();

                                        // The lowercase logs.txt matches the redirect in the
                                        // delete command. On a case-sensitive server it is a
                                        // different file from ExecCommand's Logs.txt.
                                        using (var fileStreamLogs = File.OpenWrite(_WorkFolder + "\\ssh_logs.txt"))
                                        {
                                            sftp2.DownloadFile("logs.txt", fileStreamLogs);
                                        }
                                        FileStream FSLogs = new FileStream(_WorkFolder + "\\ssh_logs.txt", FileMode.Open);
                                        StreamReader SRLogs = new StreamReader(FSLogs);
                                        log = SRLogs.ReadToEnd();
                                        FSLogs.Close();

                                        // Found, so polling stops after this pass. A successful
                                        // wait does not reset result, so earlier failures still
                                        // count.
                                        Cicle = false;
                                        sftp2.Disconnect();
                                        break;
                                    }
                                }
                                sftp2.Disconnect();
                            }
                            else
                            {
                                result = false;
                                _Logs += string.Format("{0} Ошибка при подключении по протоколу Sftp для проверки статуса к серверу: {1}\n", DateTime.Now.ToString(), _Host);
                            }
                        }
                        catch (Exception e)
                        {
                            result = false;
                            _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                            _Logs += string.Format("Объект: {0}\n", e.Source);
                            _Logs += string.Format("Вызовы: {0}\n", e.StackTrace);
                            _Logs += string.Format("Детали обьекта: {0}\n", e.TargetSite.ToString());
                        }
                    }
                    Thread.Sleep(1000);
                    if (Wait > Timeout)
                    {
                        // Wait restarts at 0 for each folder, so each deletion gets its own budget
                        // of about Timeout + 2 seconds.
                        Cicle = false;
                        result = false;
                        _Logs += string.Format("{0} Превышено время ожидания удаления папки {1} на сервере: {2}\n", DateTime.Now.ToString(), D, _Host);
                    }
                    Wait++;
                } while (Cicle);
                // Logged for every folder, including after a timeout.
                _Logs += string.Format("{0} Комманда rm -R {1}; touch result.txt выполнена\n", DateTime.Now.ToString(), D);
                _Logs += string.Format("Возвращен результат: ({0})\n", log);

                // Очистим папку от файла с результатом
                using (var ssh = new SshClient(connectionInfo))
                {
                    try
                    {
                        ssh.Connect();
                        if (ssh.IsConnected)
                        {
                            // Clears this round's marker and log before the next folder is
                            // handled. The rm commands run in the background.
                            ssh.RunCommand("nohup rm result.txt &");
                            ssh.RunCommand("nohup rm logs.txt &");
                            ssh.Disconnect();
                        }
                        else
                        {
                            result = false;
                            _Logs += string.Format("{0} Ошибка при подключении по протоколу SSH для удаления файлов результата к серверу: {1}\n",
                                 DateTime.Now.ToString(), _Host);
                        }
                    }
                    catch (Exception e)
                    {
                        result = false;
                        _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                        _Logs += string.Format("Объект: {0}\n", e.Source);
                        _Logs += string.Format("Вызовы: {0}\n", e.StackTrace);
                        _Logs += string.Format("Детали обьекта: {0}\n", e.TargetSite.ToString());
                    }
                }
                // Удаление файлов ssh с диска
                File.Delete(_WorkFolder + "\\ssh_result.txt");
                // This delete and the one above sit outside any try, so an I/O error here ends the
                // method with an exception instead of a false return. A missing file is not an
                // error.
                File.Delete(_WorkFolder + "\\ssh_logs.txt");
            }
            // Reports i, the kept count worked out from the listing, not a fresh count after the
            // deletions. CountItemFolder can check the real number.
            _Logs += string.Format("{0} В папке: {1} на сервере: {2} количество папок теперь: {3}\n", DateTime.Now.ToString(), Folder, _Host, i);

            return result;
        }

        ///<summary>
        ///Получить количество папок или файлов или общее количество
        ///</summary>
        ///<param name="Folder">Папка для просмотра</param>
        ///<param name="ItemsType">Параметр типа: files - файлы, folders - папки, other(по умолчанию) - все файлы и папки</param>
        ///<param name="LogItems">Признак добавлять список файлов в лог</param>
        public int CountItemFolder(string Folder, string ItemsType = "all", bool LogItems = false)
        {
            // Counts the entries of one remote folder over SFTP, leaving out . and .., and returns
            // files, folders or both depending on ItemsType. Errors are only logged, so a failure
            // returns 0, the same as an empty folder.
            int CountFiles = 0;
            int CountFolder = 0;
            int CountItems = 0;
            using (var sftp = new SftpClient(new PasswordConnectionInfo(_Host, _Port, _Username, _Password)))
            {
                try
                {
                    sftp.ConnectionInfo.Encoding = System.Text.Encoding.GetEncoding(_Encoding);
                    sftp.Connect();
                    if (sftp.IsConnected)
                    {
                        _Logs += string.Format("{0} Начинаю считать папки и файлы на сервере: {1} в папке: {2}\n",
                        DateTime.Now.ToString(), _Host, Folder);
                        // The listing includes . and .., which the name test below skips.
                        var files = sftp.ListDirectory(Folder);
                        foreach (var file in files)
                        {
                            // With LogItems, each entry gets one log line: its name, then the
                            // running folder and file totals, or just a line break for . and ...
                            if (LogItems)
                            {
                                _Logs += string.Format("{0} Item: {1}", DateTime.Now.ToString(), file.Name);
                            }
                            if ((file.Name != ".") && (file.Name != ".."))
                            {
                                // IsDirectory decides. Any entry that is not a directory counts as
                                // a file.
                                if (file.IsDirectory)
                                {
                                    CountFolder++;
                                }
                                else
                                {
                                    CountFiles++;
                                }
                                if (LogItems)
                                {
                                    _Logs += string.Format(" Папки: {0} Файлы: {1}\n", CountFolder, CountFiles);
                                }
                            }
                            else
                            {
                                if (LogItems)
                                {
                                    _Logs += "\n";
                                }
                            }
                        }
                        sftp.Disconnect();
                    }
                    else
                    {
                        // Unlike the other methods there is no false return here. The caller sees
                        // only the count and the log.
                        _Logs += string.Format("{0} Ошибка при подключении по протоколу Sftp к серверу: {1}\n", DateTime.Now.ToString(), _Host);
                    }
                }
                catch (Exception e)
                {
                    _Logs += string.Format("{0} Ошибка: {1}\n", DateTime.Now.ToString(), e.Message);
                    _Logs += string.Format("Объект: {0}\n", e.Source);
                    _Logs += string.Format("Вызовы: {0}\n", e.StackTrace);
                    _Logs += string.Format("Детали обьекта: {0}\n", e.TargetSite.ToString());
                }
            }
            // Example: 3 folders and 2 files give 2 for files, 3 for folders, and 5 for all or any
            // other string. Matching is case-sensitive, so Files also gives 5.
            switch (ItemsType)
            {
                case "files":
                    CountItems = CountFiles;
                    break;
                case "folders":
                    CountItems = CountFolder;
                    break;
                default:
                    CountItems = CountFolder + CountFiles;
                    break;
            }
            return CountItems;
        }
    }
}
