/*
 * Works out where the goal and task XML files live from the BaseFolder and DataSourceFolder app
 * settings, creating both folders on demand, and builds the two file paths under them. The path
 * lookups call CreateDataFolder each time, so the folders are recreated if they have been removed.
 * An empty string from it means setup failed, and StatusMessage then holds the reason.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace SELBENOR.Goals.DataAccess
{
    public class GoalsDB
    {
        public const string GoalsDataFileName = "MyGoals.xml";
        public const string TasksDataFileName = "MyTasks.xml";

        public static string StatusMessage { get; private set; }
        public static string CreateDataFolder()
        {
            string dataSourceFolder = string.Empty;

            try
            {
                // A BaseFolder starting with '.' is taken relative to the running assembly's
                // folder, e.g. '..\Data' beside C:\App\bin becomes C:\App\Data. A '{MyDocuments}'
                // prefix is replaced by the user's documents folder, and anything else is used as
                // given.
                string baseFolder = ConfigurationManager.AppSettings["BaseFolder"];

                if (baseFolder.StartsWith("."))
                {
                    string executingAssemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    baseFolder = Path.GetFullPath(Path.Combine(executingAssemblyFolder, baseFolder));
                }
                else
                if (baseFolder.StartsWith("{MyDocuments}"))
                {
                    string myDocumentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    baseFolder = baseFolder.Replace("{MyDocuments}", myDocumentsFolder);
                }

                if (!Directory.Exists(baseFolder))
                {
                    Directory.CreateDirectory(baseFolder);
                }

                // Only filled in once the base folder exists; any exception caught below leaves
                // the result empty.
                dataSourceFolder = $"{baseFolder}{Path.DirectorySeparatorChar}{ConfigurationManager.AppSettings["DataSourceFolder"]}";

                if (!Directory.Exists(dataSourceFolder))
                {
                    Directory.CreateDirectory(dataSourceFolder);
                }
            }
            catch (Exception ex)
            {
                StatusMessage = ex.Message;
            }

            return dataSourceFolder;
        }
        public static string GetGoalDataFileName()
        {
            string dataSourcePath = CreateDataFolder();
            if (!string.IsNullOrEmpty(dataSourcePath))
            {
                return $"{dataSourcePath}{Path.DirectorySeparatorChar}{GoalsDataFileName}";
            }

            return string.Empty;
        }

        public static bool IsGoalDataFileEmpty()
        {
            bool fileEmpty = true;
            // OpenOrCreate makes a missing file as zero bytes, so a new file also reads as empty
            // and callers then write a blank list into it.
            using (FileStream goalFile = File.Open(GetGoalDataFileName(), FileMode.OpenOrCreate))
            {
                fileEmpty = (goalFile.Length == 0);
            }

            return fileEmpty;
        }

        public static string GetTaskDataFileName()
        {
            string dataSourcePath = CreateDataFolder();
            if (!string.IsNullOrEmpty(dataSourcePath))
            {
                return $"{dataSourcePath}{Path.DirectorySeparatorChar}{TasksDataFileName}";
            }

            return string.Empty;
        }


        public static bool IsTaskDataFileEmpty()
        {
            bool fileEmpty = true;
            using (FileStream taskFile = File.Open(GetTaskDataFileName(), FileMode.OpenOrCreate))
            {
                fileEmpty = (taskFile.Length == 0);
            }

            return fileEmpty;
        }
    }
}
