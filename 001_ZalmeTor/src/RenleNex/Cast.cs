using ZalmeTor.Source;

namespace ZalmeTor.RenleNex
{
    /// <summary>
    /// This class represent one cast in RenleNex code. They are not a command. the main reason that this class 
    /// exist is to store Expression and its type also with AST.
    /// </summary>
    public class Cast
    {
        #region PrivateMembers
        /// <summary>
        /// String of the expression part of the cast        /// 
        /// </summary>
        public string Expression;
        /// <summary>
        /// Type of expression
        /// </summary>
        public ResourceType Type;
        #endregion
        /// <summary>
        /// Only stores the target type and the raw expression text. Nothing is parsed or checked
        /// here.
        /// </summary>
        public Cast (ResourceType type, string exp)
        {
            this.Type = type;
            this.Expression = exp;
        }
    }
}
