/*
 * Breaks a C#-syntax arithmetic expression into a flat set of binary steps with generated result
 * names. Parse trims one outer pair of parentheses, rewrites leading ++, -- and unary minus into
 * binary forms, and hands a binary Roslyn root to CheckTree. CheckTree recurses over nested binary
 * operands, naming each node from the shared counter and pushing it onto the shared Expss stack,
 * which callers read after Parse returns.
 */
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System;
using System.Collections.Generic;

namespace ZalmeTor.RenleNex.ExpressionParser
{
    /// <summary>
    /// One binary step: Left and Right hold either operand text or the ResultName of a child step,
    /// and LeftExp or RightExp is set only in the child case.
    /// </summary>
    public class Expression
    {
        public string ResultName;
        public string Left;
        public string Right;
        public SyntaxKind Type;
        public Expression LeftExp;
        public Expression RightExp;
    }

    public class Parser
    {
        /// <summary>
        /// Feeds the V0, V1, ... names; only Reset zeroes it, so names keep counting up across
        /// Parse calls.
        /// </summary>
        private static int vc = 0;
        /// <summary>
        /// Nodes are pushed parent first, so popping returns every node after all the steps it
        /// refers to.
        /// </summary>
        public static Stack<Expression> Expss = new Stack<Expression>();
        static public void Reset()
        {
            vc = 0;
            Expss.Clear();
        }
        static public void Parse(string exp)
        {
            Expss.Clear();
            if (!CheckParentheses(ref exp))
                return;

            var s = SyntaxFactory.ParseExpression(exp) as BinaryExpressionSyntax;
            if (s != null)
                CheckTree(s);
            else
            {
                //may starts with ++ or --
                //convert them to regular ops
                if (exp[0] == '-')
                {
                    // "--x" becomes "x - 1"; "-x" becomes "x * -1" unless the rest is a number, in
                    // which case the stack stays empty.
                    if(exp[1] == '-')
                    {
                        exp = exp.Substring(2, exp.Length - 2);
                        exp += " - 1";
                    }
                    else
                    {
                        exp = exp.Substring(1, exp.Length - 1);
                        if (ParserUtils.IsNumber(exp))
                            return;
                        exp += " * -1";
                    }                        
                    s = SyntaxFactory.ParseExpression(exp) as BinaryExpressionSyntax;
                    if (s != null)
                        CheckTree(s);
                }
                else if (exp[0] == '+')
                {
                    // "++x" becomes "x + 1"; a single leading '+', or any other non-binary text,
                    // leaves the stack empty.
                    if (exp[1] == '+')
                    {
                        exp = exp.Substring(2, exp.Length - 2);
                        exp += " + 1";
                        s = SyntaxFactory.ParseExpression(exp) as BinaryExpressionSyntax;
                        if (s != null)
                            CheckTree(s);
                    }
                }
            }
        }

        /// <summary>
        /// Trims the text and returns false only when it is empty. The outer pair is removed only
        /// if the first '(' is still open at the last character: "((a)+(b))" ends the scan at depth
        /// 1 and is stripped, while "(a)+(b)" reaches depth 0 at the first ')' and is kept.
        /// </summary>
        private static bool CheckParentheses(ref string exp)
        {
            exp = exp.Trim();
            if (string.IsNullOrEmpty(exp))
                return false;
            if(exp[0] == '(' && exp[exp.Length- 1] == ')')
            {
                int deep = 1;
                for(int i=1;i < exp.Length - 1;i++)
                {
                    if (exp[i] == '(')
                        deep++;
                    else if (exp[i] == ')')
                    {
                        deep--;
                        if (deep == 0)
                            break;
                    }
                }
                if(deep > 0)
                    exp = exp.Substring(1, exp.Length - 2);
            }          
            return true;
        }

        /// <summary>
        /// Example, with the counter at 0: "a*b+c" yields V0 (AddExpression, Left "V1", Right "c")
        /// and V1 (MultiplyExpression, Left "a", Right "b").
        /// </summary>
        private static Expression CheckTree(BinaryExpressionSyntax exps)
        {
            var le = exps.Left as BinaryExpressionSyntax;
            var lp = exps.Left as ParenthesizedExpressionSyntax;
            Expression exp = new Expression();
            Expss.Push(exp);
            exp.Type = exps.Kind();
            exp.ResultName = "V" + vc++;
            if (le != null)
            {
                exp.LeftExp = CheckTree(le);
                exp.Left = exp.LeftExp.ResultName;
            }
            else if(lp != null)
            {
                // Only one layer of parentheses is looked through; an inner operand that is not
                // binary is kept as text, so "(x)" gives "x".
                var le2 = lp.Expression as BinaryExpressionSyntax;
                if (le2 != null)
                {
                    exp.LeftExp = CheckTree(le2);
                    exp.Left = exp.LeftExp.ResultName;
                }
                else
                    exp.Left = lp.Expression.ToString();
            }
            else
            {
                exp.Left = exps.Left.ToString();
            }

            var ri = exps.Right as BinaryExpressionSyntax;
            var rp = exps.Right as ParenthesizedExpressionSyntax;
            if (ri != null)
            {
                exp.RightExp = CheckTree(ri);
                exp.Right = exp.RightExp.ResultName;
            }
            else if (rp != null)
            {
                var be =  rp.Expression as BinaryExpressionSyntax;
                if (be != null)
                {
                    exp.RightExp = CheckTree(be);
                    exp.Right = exp.RightExp.ResultName;
                }
                else
                    exp.Right = rp.Expression.ToString();
            }
            else
            {
                exp.Right = exps.Right.ToString();
            }
            return exp;
        }      
    }
}
