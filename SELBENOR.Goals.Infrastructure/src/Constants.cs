/*
 * Shared constants: configuration key names grouped under AppConfig, and the TaskFrequency values
 * that TaskModel stores and ITaskService filters tasks by.
 */
namespace SELBENOR.Goals.Infrastructure
{
    public class Constants
    {
        public struct AppConfig
        {
            public const string BaseFolderKey = "BaseFolder";

            public const string DataSourceFolderKey = "DataSourceFolder";

            public const string DeletedFolderKey = "DeletedFolder";
        }

        public enum TaskFrequency
        {
            Daily,
            Weekly,
            Monthly,
            Yearly,
            None
        }
    }
}
