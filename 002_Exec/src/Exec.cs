using System;
using System.Text;

namespace Exec
{
    /// <summary>
    /// Wraps one Process object; a new Exec is needed for each launch.
    /// </summary>
    public class Exec
    {
        public string Programm = "";
        public string Arguments = "";
        public string WorkingDirectory = "";

        public bool WaitForExit = false;

        public Exec(string _Programm = "", string _Arguments = "")
        {
            Programm = _Programm;
            Arguments = _Arguments;
        }

        public bool _HasExited = false;
        public bool HasExited
        {
            get
            {
                // Throws if Run never started the process, since the same Process object is
                // queried.
                _HasExited = myProcess.HasExited;
                return _HasExited;
            }
        }

        private System.Diagnostics.Process myProcess = new System.Diagnostics.Process();

        //Метод для трансляции вывода из консоли
        private string _Logs = "";
        public string Logs
        {
            get
            {
                // Reading Logs clears it, so each error message is returned once; later launch
                // errors are appended after the last read.
                string _var = _Logs;
                _Logs = "";
                return _var;
            }
        }
        private string _output = "";
        private readonly object _outputLock = new object();
        public string OutPut
        {
            get
            {
                // Reading OutPut drains the buffer, so repeated polling returns only text received
                // since the previous read. The lock keeps lines that arrive meanwhile.
                lock (_outputLock)
                {
                    string _var = _output;
                    _output = "";
                    return _var;
                }
            }
        }

        private void SaveOutput(object sender, System.Diagnostics.DataReceivedEventArgs e)
        {
            // Output and error lines share this one buffer, and arrive on separate threads; a null
            // Data marks the end of a stream and still adds an empty line.
            lock (_outputLock)
                _output += "\r\n" + e.Data;
        }

        public void Run()
        {
            try
            {
                //Получаем имя запускаемого файла из свойства, указанного в конструкторе или полученного через set
                myProcess.StartInfo.FileName = Programm;

                if (Arguments != "")
                {//Проверяем, были ли запущен в конструкторе или через set аргументы для запускаемого файла
                    myProcess.StartInfo.Arguments = Arguments;
                }

                if (WorkingDirectory != "")
                {//Проверяем, были ли запущен в конструкторе или через set рабочая папка
                    myProcess.StartInfo.WorkingDirectory = WorkingDirectory;
                }

                myProcess.StartInfo.CreateNoWindow = true;

                //Добавляем кодирования для вывода в Output
                myProcess.StartInfo.StandardOutputEncoding = Encoding.GetEncoding(866);
                myProcess.StartInfo.StandardErrorEncoding = Encoding.GetEncoding(866);

                // Redirecting output and setting its encodings requires UseShellExecute to be
                // false, otherwise Start throws.
                myProcess.StartInfo.UseShellExecute = false;
                //Включаем возможность транслировать сообщения с консоли
                myProcess.StartInfo.RedirectStandardOutput = true;
                // The handlers are added on every Run, so calling Run twice on one instance makes
                // each line arrive more than once.
                myProcess.OutputDataReceived += SaveOutput;
                myProcess.StartInfo.RedirectStandardError = true;
                myProcess.ErrorDataReceived += SaveOutput;

                myProcess.Start();

                //Подключаем трансляцию вывода
                myProcess.BeginOutputReadLine();
                myProcess.BeginErrorReadLine();

                if (WaitForExit)
                {//Проверяем, необходимо ди ждать, пока программа завершит своё выполнение
                    // Without WaitForExit, Run returns right after Start and the caller must poll
                    // HasExited before trusting OutPut.
                    myProcess.WaitForExit();
                }
            }
            catch (Exception _ex)
            { //Записываем ошибку в Лог
                _Logs += string.Format("При запуске файла: {0}\r\nВозникла ошибка: {1}", Programm, _ex.Message);
            }
        }

        public void Kill()
        {//Аварийно заверашем выполнение хоста
            myProcess.Kill();
        }
    }
}
