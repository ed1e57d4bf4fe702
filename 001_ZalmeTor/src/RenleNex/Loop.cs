using System.Text;

namespace ZalmeTor.RenleNex
{
    /// <summary>
    /// This class represent a Loop (While, Do While, For) in RenleNex code
    /// </summary>
    public class Loop : Command
    {
        #region PrivateMembers
        // size of loop in number of commands
        public int SubCommands;
      
        /// <summary>
        /// Expression need to be true for loop to continue execution
        /// </summary>
        public string Expertion { get; set; }
        
        /// <summary>
        /// this index is use in WriteCode to load the commands. since the code run from the bottom to the top, we
        /// have to increment this index in the functions that are defined after the class declaration.
        /// </summary>
        public int CommandIndex { get; set; }

        /// <summary>
        /// next level of the loop
        /// </summary>
        public Loop LoopRef { get; set; }

        /// <summary>
        /// type of the loop
        /// </summary>
        public LoopType LType { get; set; }


        /// <summary>
        /// name of temprary variable that used in foreach loop
        /// </summary>
        public string VariableName { get; set; }

        /// <summary>
        /// name of list used in foreach loop
        /// </summary>
        public string ListName { get; set; }

        /// <summary>
        /// The command that needed to be added first before the loop body is added to the code
        /// Example for For loop
        /// i=0;
        /// FirstLine = i=0;
        /// </summary>
        public StringBuilder FirstLine { get; set; }
        /// <summary>
        /// Initialization expression of the for loop
        /// </summary>
        public string InitExp { get; set; }
        /// <summary>
        /// Iteration expression of the for loop
        /// </summary>
        public string CounterExp { get; set; }
        /// <summary>
        /// Condition expression of the loop. it is also used for other loop types
        /// </summary>
        public string ConditionExp { get; set; }
        /// <summary>
        /// Loop variable that is used durring the loop should be initializaed out side the for correct work.
        /// i is initialized from 0 to 10 and increemnt 2 on every run
        /// For(int i=0;i<10;i=i+2)
        /// InitExp = "i=0"
        /// Condition = "i<10"
        /// CounterExp = "i=i+2"
        /// </summary>
        #endregion

        /// <summary>
        /// initialize an EndOfLoop command
        /// </summary>
        /// <param name="lp"> next level of the loop</param>
        public Loop(Loop lp) {
            // Closing marker for a loop. LoopRef points at the loop it ends, so generated code can
            // jump back to it or past it.
            CommandIndex = 0;
            LoopRef = lp;
            LType = LoopType.EndOfLoop;
            // The end marker holds no commands. Only the opening Loop's SubCommands counts the
            // body.
            SubCommands = 0;
            Type = CommandType.Loop;
        }

        /// <summary>
        /// initialize a ForIn loop
        /// </summary>
        /// <param name="type"> foreach</param>
        /// <param name="vname"> name of temprary variable that used to save each item in the list</param>
        /// <param name="lname"> name of list</param>
        /// <param name="expertion"> expression need to be true for loop to continue. for example when all items is used</param>        
        public Loop(LoopType type, string vname, string lname, string expertion) {
            // Foreach form. It sets only VariableName, ListName and Expertion. InitExp, CounterExp
            // and ConditionExp stay null.
            CommandIndex = 0;            
            LType = type;            
            SubCommands = 0;
            Type = CommandType.Loop;
            // Expertion is the test that keeps the loop running, for example until every list item
            // has been used. It is separate from any ConditionExp.
            Expertion = expertion;
            VariableName = vname;
            ListName = lname;
        }

        /// <summary>
        /// initialize a While or DoWhile loop
        /// </summary>
        /// <param name="type"> type of the loop</param>
        /// <param name="cexp"> condition of the loop (other loops too)</param>
        /// <param name="expertion"> expression need to be true for loop to continue. for DoWhile is different than CExp.</param>    
        public Loop(LoopType type, string cexp, string expertion)
        {
            // While and DoWhile form. For DoWhile, cexp and expertion can differ, because the body
            // runs once before the test.
            CommandIndex = 0;
            LType = type;
            SubCommands = 0;
            Type = CommandType.Loop;
            Expertion = expertion;            
            ConditionExp = cexp;
        }

        /// <summary>
        /// initialize a For loop
        /// </summary>
        /// <param name="type"> type of the loop (For, Count)</param>
        /// <param name="iexp"> initial expression of the loop</param>
        /// <param name="cexp"> condition of the loop</param>
        /// <param name="oexp"> expression need to be true for loop to continue</param>    
        public Loop(LoopType type, string iexp, string cexp, string oexp, string expertion)
        {
            // For form. Given for(i=0;i<10;i=i+2), the values are InitExp "i=0", ConditionExp
            // "i<10" and CounterExp "i=i+2". The loop variable must be set up through FirstLine
            // before the body.
            CommandIndex = 0;
            LType = type;
            SubCommands = 0;
            Type = CommandType.Loop;
            Expertion = expertion;
            InitExp = iexp;
            // The fourth argument, oexp, is the counter step. It is not the condition, so the
            // argument order differs from the field order.
            CounterExp = oexp;
            ConditionExp = cexp;
        }
    }
}
