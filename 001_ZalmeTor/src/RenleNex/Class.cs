using System.Collections.Generic;

namespace ZalmeTor.RenleNex
{
    /// <summary>
    /// This class represent one Class declaration on RenleNex code. classes can be called from the script by their 
    /// name. you can also create an instance of the class.
    /// </summary>
    public class Class : Command
    {
        #region PrivateMembers
        /// <summary>
        /// List of variables in the class
        /// </summary>
        public List<Variable> Variables { get; } = new List<Variable>();

        /// <summary>
        /// List of functions in the class
        /// </summary>
        public List<Function> Functions { get; }  = new List<Function>();

        /// <summary>
        /// if true the class can be called directly without instantiation
        /// </summary>
        public bool IsStatic;
        #endregion

        /// <summary>
        /// initialize a Class command
        /// </summary>
        /// <param name="name"> Name of the class. it must be unique. it can be called by this name from the Script</param>        
        /// <param name="isstatic"> Shows that the class is Static or not. if is is static, all the variables and functions in the class 
        /// are global and you dont need to create an instance of the class.</param>
        public Class(string name,bool isstatic=false)
        {
            // Type has to be set by every subclass, because the base Command constructor leaves it
            // at its default.
            Type = CommandType.Class;
            IsStatic = isstatic;
            // Name uniqueness is not checked here, although the class is later looked up by this
            // name.
            Name=name;
        }        
    }    
}
