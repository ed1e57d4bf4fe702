namespace ZalmeTor.RenleNex
{
    /// <summary>
    /// Base class of all commands in RenleNex code
    /// </summary>
    public class Command
    {
        /// <summary>
        /// Type of the command
        /// </summary>
        public CommandType Type { get; set; }

        /// <summary>
        /// Name of the command
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Line number of the command in the code
        /// </summary>
        public int LineNumber { get; set; }

        /// <summary>
        /// Leaves Type, Name and LineNumber unset. Subclasses and the parser fill them in.
        /// </summary>
        public Command()
        {
        }
    }
}
