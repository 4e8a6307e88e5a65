/*
 * Writes one results record to a fixed Results.txt under the user's application data folder. The
 * constructor builds the path, creates the folder if needed and opens a StreamWriter, which
 * overwrites any earlier file. WriteResults writes a timestamp, the output text and the code, then
 * closes the writer, so each instance holds one record.
 */
using System;
using System.IO;

namespace PM
{
    class ResultsWriter
    {
        private string _fileToWrite = "Results.txt";
        private string _pathToWrite;
        private string _fullPath;

        private TextWriter tw;

        public ResultsWriter()
        {
            this.GetPathToWrite();

            tw = new StreamWriter(_fullPath);
        }

        private void GetPathToWrite()
        {
            // SpecialFolderOption.Create makes sure the base folder exists. The sub-folder chain
            // ending in PM is created below.
            _pathToWrite = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create),
                "Talvavan", "Brew MP", "PM");
             _fullPath = Path.Combine(_pathToWrite, _fileToWrite);
             try
             {
                 if (!Directory.Exists(_pathToWrite))
                 {
                     Directory.CreateDirectory(_pathToWrite);
                 }
             }
             catch (Exception ex)
             {
                 Console.WriteLine(ex.Message);
             }
        }

        public void WriteResults(string output, int code)
        {
            tw.WriteLine("Time stamp:{0}", DateTime.Now);
            tw.WriteLine("Output:\"{0}\"", output);
            tw.WriteLine("Error code:{0}", code.ToString());

            this.Close();
        }


        public void Close()
        {

            tw.Close();

        }

    }
}
