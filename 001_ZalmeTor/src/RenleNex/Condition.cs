using System.Text;

namespace ZalmeTor.RenleNex {
    /// <summary>
    /// This class represents a Condition (if, ifelse, else) in RenleNex code
    /// </summary>
    public class Condition : Command {
        #region PrivateMembers
        /// <summary>
        /// Type of the condition
        /// </summary>
        public ConditionType CType { get; set; }

        /// <summary>
        /// Condition expression
        /// </summary>
        public string Expertion { get; set; }

        /// <summary>
        /// number of commands enclosed in the condition body
        /// </summary>        
        public int SubCommands;

        /// <summary>
        /// Another condition (ifelse, else) that connected to this if. its important to connect all if's together
        /// and jump to the end of all when one is executed
        /// </summary>
        public Condition ConditionRef { get; set; }

        /// <summary>
        /// this index is use in WriteCode to load the commands. since the code run from the bottom to the top, we
        /// have to increment this index in the functions that are defined after the class declaration.
        /// </summary>
        public int CommandIndex { get; set; }

        /// <summary>
        /// this string is added to the code before the condition body
        /// </summary>
        public StringBuilder FirstLine { get; set; }

        /// <summary>
        /// this string is added to the code after the conditin body to jump to the end of all if's
        /// </summary>
        public StringBuilder JumpToEnd { get; set; }
        #endregion
        /// <summary>
        /// Initialize a Condition command
        /// </summary>
        /// <param name="type"> type of the condition</param>
        /// <param name="expertion"> bool expression of the condition</param>
        /// <param name="scom"> number of commands enclosed in the condition body</param>
        public Condition(ConditionType type, string expertion, int scom = 0) {
            // An ELSE may come with an empty expression. The expression string is stored without
            // any validation.
            CType = type; // IF, IFELSE or ELSE
            // SubCommands counts the commands in the body. The default of 0 means an empty body or
            // a count filled in later.
            SubCommands = scom; // number of commands enclosed in this condition            
            Type = CommandType.Condition;
            Expertion = expertion; // condition
        }

        /// <summary>
        /// initialize an Condition command
        /// </summary>
        /// <param name="cn"> other condition that associated with current condition. this behavior is allowd only for 
        /// IfElse, Else and Else/If</param>      
       
        public Condition(Condition cn)
        {
            // Closing marker for an if chain. It links back to its Condition through ConditionRef
            // so code generation can find the jump target at the end of all branches.
            CommandIndex = 0;
            ConditionRef = cn;
            CType = ConditionType.EndOfCondition;
            // An end marker has no body of its own, so its count stays 0.
            SubCommands = 0;            
            Type = CommandType.Condition;
        }
    }
}
