/*
 * Drives the editor's parsing and bookkeeping code directly and checks what it leaves in shared
 * static state. The expression parser's Expss, the loop parser's result, CODAParser.Variables, a
 * screen's two-way usage links and UndoRedoManager's save list are each read right after the call
 * that fills them. A later parse is expected to replace Expss and Variables, not add to them, as
 * the Assert.Single and Assert.Empty checks after an earlier call show. The save-list test starts
 * by resetting the list, so entries left by earlier tests do not count.
 */
using System.Linq;
using Microsoft.CodeAnalysis.CSharp;
using Xunit;
using ZalmeTor.Model;
using ZalmeTor.RenleNex;
using ZalmeTor.Source;
using ExpressionParser = ZalmeTor.RenleNex.ExpressionParser.Parser;

namespace ZalmeTor.Tests
{
    /// <summary>
    /// The editor's jobs whose code runs without WPF. One class, so the tests that share the
    /// parser's and the save list's static state never run at the same time.
    /// </summary>
    public class EditorTests
    {
        [Fact]
        public void ScriptExpressionIsSplitIntoStepsInTheOrderTheyAreComputed()
        {
            ExpressionParser.Parse("(speed + 2) * time");
            // CODAParser walks Expss in this order: the bracket first, then the step that uses it.
            var steps = ExpressionParser.Expss.ToList();
            // One step for the bracket and one for the multiplication. The second step's left
            // operand is the first step's ResultName, so the test compares against that name
            // rather than a fixed string.
            Assert.Equal(2, steps.Count);
            Assert.Equal(new[] { "speed", "2" }, new[] { steps[0].Left, steps[0].Right });
            Assert.Equal(SyntaxKind.AddExpression, steps[0].Type);
            Assert.Equal(new[] { steps[0].ResultName, "time" }, new[] { steps[1].Left, steps[1].Right });
            Assert.Equal(SyntaxKind.MultiplyExpression, steps[1].Type);
            // A bracketed name or number is an operand of its own.
            ExpressionParser.Parse("(speed) + (2)");
            // Brackets around a single operand add no step, so only the addition remains.
            var step = Assert.Single(ExpressionParser.Expss);
            Assert.Equal(new[] { "speed", "2" }, new[] { step.Left, step.Right });
        }

        [Fact]
        public void AnInlineLoopBodyKeepsTheBracketsOfItsCall()
        {
            // The condition loses its brackets, but the body after it keeps the call's "(1)".
            var loop = ParserUtils.GetWhile("while (running) player.Move(1)");
            Assert.Equal(new[] { "running", "player.Move(1)" }, new[] { loop.ConditionExp, loop.Expertion });
        }

        [Fact]
        public void UnaryMinusBecomesAStepAndANegativeNumberStaysAValue()
        {
            ExpressionParser.Parse("-speed");
            var step = Assert.Single(ExpressionParser.Expss);
            // "-speed" is expected as the step speed * -1.
            Assert.Equal(new[] { "speed", "-1" }, new[] { step.Left, step.Right });
            Assert.Equal(SyntaxKind.MultiplyExpression, step.Type);
            ExpressionParser.Parse("--count");
            step = Assert.Single(ExpressionParser.Expss);
            // "--count" is expected as the step count - 1, not as two negations.
            Assert.Equal(new[] { "count", "1" }, new[] { step.Left, step.Right });
            Assert.Equal(SyntaxKind.SubtractExpression, step.Type);
            ExpressionParser.Parse("-5");
            // A negative literal is a value on its own, so no step is made.
            Assert.Empty(ExpressionParser.Expss);
        }

        [Fact]
        public void ScriptEditorListsTheLocalVariablesOfTheScript()
        {
            // The header line and braces frame the body. "var" gives the type LocalVariable with
            // value 5. A declared type keeps its initializer text as the value. A declaration
            // without an initializer gets "0". "speed++" adds no entry.
            CODAParser.UpdateAllLocalVariables("public var Move(var Sender, var Parameter)\r\n{\r\n" +
                "var speed = 5;\r\nCamera cam = Game.GetCamera();\r\nText label; speed++;\r\n}");
            Assert.Equal(new[] { "speed 5 LocalVariable", "cam Game.GetCamera() Camera", "label 0 Text" },
                CODAParser.Variables.Select(v => v.Name + " " + v.Value + " " + v.VType));
        }

        [Fact]
        public void AScriptWithoutItsHeaderHasNoLocalVariables()
        {
            CODAParser.UpdateAllLocalVariables("public var Move(var Sender, var Parameter)\r\n{\r\nvar speed = 5;\r\n}");
            // The first call fills Variables and this one, lacking the header, must empty it
            // again.
            CODAParser.UpdateAllLocalVariables("var speed = 5;");
            Assert.Empty(CODAParser.Variables);
        }

        [Fact]
        public void ScreenDropsItsKeyboardReferenceAndTheHandlerForgetsTheScreen()
        {
            var screen = new ScreenGame(2, "Menu", false);
            var keys = new Asset { Name = "Keys", AssetType = ResourceType.Keyboard, Index = 3, SceneIndex = 2 };
            // Both assets share Index 3 and SceneIndex 2. Only the keyboard going away shows that
            // the removal also matches the asset type, not the index alone.
            var mouse = new Asset { Name = "Touch", AssetType = ResourceType.Mouse, Index = 3, SceneIndex = 2 };
            var keyboardField = new Property(0, "keyboard", "Keyboard", "");
            var mouseField = new Property(0, "mouse", "Mouse", "");
            // The links both ways, as a loaded project holds them.
            screen.References = new() { new UsageReference(keys, keyboardField), new UsageReference(mouse, mouseField) };
            keys.Usages = new() { new UsageReference(screen, keyboardField) };
            mouse.Usages = new() { new UsageReference(screen, mouseField) };

            // Both directions are checked: the screen's reference and the keyboard's usage entry
            // pointing back.
            screen.DeleteKeyboardProperty(3);

            Assert.Same(mouse, Assert.Single(screen.References).Object);
            Assert.Empty(keys.Usages);
            Assert.Same(screen, Assert.Single(mouse.Usages).Object);
        }

        [Fact]
        public void ANewOrEditedAssetIsQueuedOnceForSaving()
        {
            UndoRedoManager.ResetSaveList();
            var action = new ActionGame { Name = "Jump" };
            // Only constructing the action has run since the reset, so construction alone queues
            // it.
            Assert.True(UndoRedoManager.NeedForSave());
            Assert.Contains(action, UndoRedoManager.GetSaveList());
            // Two more adds through both paths must still leave a single entry for the action.
            action.AddToSaveList();
            UndoRedoManager.AddToSaveList(action);
            Assert.Single(UndoRedoManager.GetSaveList(), p => p == action);
        }
    }
}
