/*
 * Lays out the animator section of an object editor panel and forwards edits made there.
 * SetAnimatorType first restores all eighteen grid rows to 22 pixels, the default label texts and
 * tooltips, and Object as the kind for both asset pickers. It then collapses the rows and swaps
 * the labels that the type in SelectedAnimatorType does not use. The selection handlers raise
 * Editing around that work and call UpdateObject only after clearing it. The physics number
 * handlers send a single "physix" parameter through UpdateObjectParameter when multiple is set,
 * and otherwise call UpdateObject.
 */
using ZalmeTor.Source;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalmeTor.UserControls;
using Microsoft.Win32;
namespace ZalmeTor.Controls
{
    /// <summary>
    /// Interaction logic for ObjectCtrl.xaml
    /// </summary>
    public partial class ObjectCtrl : UserControl
    {
        #region Controller

        /// <summary>
        /// Rebuilds the visible layout for SelectedAnimatorType. It works in two passes: a reset
        /// that shows every row with default captions, then a switch that hides rows by setting
        /// their height to 0 and renames captions. Every case starts from the same reset state, so
        /// the result depends only on the current type and not on the type chosen before. For
        /// Rotate, rows 5, 6, 8, 11 and 13 to 17 are collapsed. The nine rows left (0 to 4, 7, 9,
        /// 10 and 12) give 9 × 22 = 198 pixels of content.
        /// </summary>
        private void SetAnimatorType()
        {
            // Shows all eighteen rows first. Without this pass, a row collapsed for an earlier
            // type would stay at 0 when the user switches to a type that needs it, because the
            // cases below only ever collapse rows.
            row0.Height = new GridLength(22);
            row1.Height = new GridLength(22);
            row2.Height = new GridLength(22);
            row3.Height = new GridLength(22);
            row4.Height = new GridLength(22);
            row5.Height = new GridLength(22);
            row6.Height = new GridLength(22);
            row7.Height = new GridLength(22);
            row8.Height = new GridLength(22);
            row9.Height = new GridLength(22);
            row10.Height = new GridLength(22);
            row11.Height = new GridLength(22);
            row12.Height = new GridLength(22);
            row13.Height = new GridLength(22);
            row14.Height = new GridLength(22);
            row15.Height = new GridLength(22);
            row16.Height = new GridLength(22);
            row17.Height = new GridLength(22);
            // Default captions. Several cases overwrite them below (for example Speed becomes
            // Force or Time, Min becomes Distance), so they must be reset here or an old caption
            // would carry over to the next type.
            tbkAniSpe.Text = "Speed : ";
            tbkAniDes.Text = "Add/Dest : ";
            tbkAniMin.Text = "Min : ";
            tbkAniMax.Text = "Max : ";
            // Clears all four tooltips. Only the bullet, CPU movement and archery cases set them
            // again, so every other type shows no tooltip on these labels.
            tbkAniMin.ToolTip = "";
            tbkAniMax.ToolTip = "";
            tbkAniMinTim.ToolTip = "";
            tbkAniMaxTim.ToolTip = "";
            tbkAniObj.Text = "Object : ";
            tbkAniFol.Text = "Follow : ";
            // Object is the default kind for both pickers. FollowPath, VehicleFollowPath and
            // Sprite switch a picker to Spline, WheeledVehicle or Billboard later in the switch.
            // Because the reset runs on every call, leaving those types puts the pickers back to
            // Object.
            if (astAniObject.AssetsType != ResourceType.Object) astAniObject.AssetsType = ResourceType.Object;
            if (astAniFolObj.AssetsType != ResourceType.Object) astAniFolObj.AssetsType = ResourceType.Object;
            switch(SelectedAnimatorType)
            {
                // None keeps the full reset layout: all eighteen rows visible with default
                // captions.
                case Animate3DType.None:
                    break;
                // Move and Destination collapse the same ten rows (5, 6, 7, 9, 11 and 13 to 17).
                // That leaves rows 0 to 4, 8, 10 and 12 visible, and both rename the Add/Dest
                // caption to Destination.
                case Animate3DType.Move :
                    tbkAniDes.Text = "Destination : ";
                    if (astAniObject.AssetsType != ResourceType.Object) astAniObject.AssetsType = ResourceType.Object;
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // Both follow variants share one branch, which collapses rows 2 to 7, 10, 11 and
                // 14 to 17. Only rows 0, 1, 8, 9, 12 and 13 stay visible, and the destination
                // caption reads "Add".
                case Animate3DType.Follow:
                case Animate3DType.FollowRotation:
                    tbkAniDes.Text = "Add : ";
                    if (astAniObject.AssetsType != ResourceType.Object) astAniObject.AssetsType = ResourceType.Object;
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row4.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // Path following points the follow picker at a Spline asset instead of an Object.
                // Rows 5 to 9, 11 and 14 to 17 collapse, leaving 0 to 4, 10, 12 and 13 visible.
                case Animate3DType.FollowPath:
                case Animate3DType.FollowPathRotation:
                    if (astAniObject.AssetsType != ResourceType.Object) astAniObject.AssetsType = ResourceType.Object;
                    if (astAniFolObj.AssetsType != ResourceType.Spline) astAniFolObj.AssetsType = ResourceType.Spline;
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // Same row layout as the FollowPath branch. The difference is that the animated
                // object picker expects a WheeledVehicle while the follow picker expects a Spline.
                case Animate3DType.VehicleFollowPath:
                    if (astAniObject.AssetsType != ResourceType.WheeledVehicle) astAniObject.AssetsType = ResourceType.WheeledVehicle;
                    if (astAniFolObj.AssetsType != ResourceType.Spline) astAniFolObj.AssetsType = ResourceType.Spline;
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // Matches the Follow branch except that row 4 stays visible. The visible rows are
                // therefore 0, 1, 4, 8, 9, 12 and 13.
                case Animate3DType.FollowRotationWithSpeed:
                    tbkAniDes.Text = "Add : ";
                    if (astAniObject.AssetsType != ResourceType.Object) astAniObject.AssetsType = ResourceType.Object;
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // Shares Move's row layout, but the speed caption reads "Force" instead.
                case Animate3DType.Destination:
                    tbkAniSpe.Text = "Force : ";
                    tbkAniDes.Text = "Destination : ";
                    if (astAniObject.AssetsType != ResourceType.Object) astAniObject.AssetsType = ResourceType.Object;
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // Rotate keeps rows 7 and 9, which Move hides, and hides row 8, which Move shows.
                // The Max caption is relabelled "Angle".
                case Animate3DType.Rotate:
                    tbkAniMax.Text = "Angle : ";
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // Collapses thirteen rows. The five that remain are 0, 1, 4, 9 and 12.
                case Animate3DType.InfinitRotate:
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // PusherX, PusherY and PusherZ are written as three identical branches. Each
                // collapses rows 2, 3, 5, 8 to 11 and 13 to 17, leaving 0, 1, 4, 6, 7 and 12. Any
                // layout change must be made in all three to keep the axes consistent.
                case Animate3DType.PusherX:
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                case Animate3DType.PusherY:
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                case Animate3DType.PusherZ:
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // The three adder axes share one branch. It leaves rows 0, 1, 4, 7, 10 and 12
                // visible, which differs from the pushers by showing row 10 instead of row 6.
                case Animate3DType.AdderX:
                case Animate3DType.AdderY:
                case Animate3DType.AdderZ:
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // Leaves five rows visible (0, 1, 8, 9 and 12) and renames the destination caption
                // to "Velocity".
                case Animate3DType.LinearVelocity:
                    tbkAniDes.Text = "Velocity : ";
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row4.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // Leaves rows 0, 1, 4, 8 and 12 visible and labels the destination field "Force".
                case Animate3DType.CentralForce:
                    tbkAniDes.Text = "Force : ";
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // AngularVelocity, Torque and CentralImpulse collapse one row more than
                // CentralForce, namely row 4. Only rows 0, 1, 8 and 12 remain, and they keep the
                // "Force" caption.
                case Animate3DType.AngularVelocity:
                case Animate3DType.Torque:
                case Animate3DType.CentralImpulse:
                    tbkAniDes.Text = "Force : ";
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row4.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // Sprite is the only case that relabels four captions (time, horizontal and
                // vertical frame counts, billboard). It also switches the object picker to
                // Billboard and leaves rows 0 to 4, 6, 7, 10 and 12 visible.
                case Animate3DType.Sprite:
                    tbkAniSpe.Text = "Time : ";
                    tbkAniMin.Text = "Frame Hor Count : ";
                    tbkAniMax.Text = "Frame Ver Count  : ";
                    tbkAniObj.Text = "Billboard : ";
                    // Sprite is the only branch that writes to nudAniDegree. It sets the value to
                    // 0 while Editing is still true in the calling handler.
                    nudAniDegree.Number = 0;
                    if (astAniObject.AssetsType != ResourceType.Billboard) astAniObject.AssetsType = ResourceType.Billboard;
                    row5.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // The CPU variants set the two timing tooltips and hide rows 2, 3, 5 to 11 and 13.
                // Rows 14 to 17 stay visible, so together with 0, 1, 4 and 12 there are eight
                // visible rows.
                case Animate3DType.Move2D4DirectionCpu:
                case Animate3DType.Move2D4DirectionWithRotationCpu:
                    tbkAniMinTim.ToolTip = "Min random Time to change direction and speed";
                    tbkAniMaxTim.ToolTip = "Max random Time to change direction and speed";
                    if (astAniObject.AssetsType != ResourceType.Object) astAniObject.AssetsType = ResourceType.Object;
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    break;
                // Same collapse list as the CPU branch above, plus rows 16 and 17. Only 0, 1, 4,
                // 12, 14 and 15 remain, and the timing tooltips stay empty from the reset.
                case Animate3DType.Move2D4Direction :
                case Animate3DType.Move2D4DirectionWithRotation:
                    if (astAniObject.AssetsType != ResourceType.Object) astAniObject.AssetsType = ResourceType.Object;
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // The bullet branches relabel Min and Max as distance and life, with tooltips, and
                // both pickers take Objects. Here rows 16 and 17 are collapsed, leaving 0, 1, 4,
                // 6, 7, 12, 13 and 15.
                case Animate3DType.FireBullet2D4Direction:
                case Animate3DType.FireBullet2D4DirectionWithRotation:
                    tbkAniMin.Text = "Distance : ";
                    tbkAniMax.Text = "Life : ";
                    tbkAniMin.ToolTip = "Distance from origin of Follow Object";
                    tbkAniMax.ToolTip = "Life Distance to delete object";
                    tbkAniObj.Text = "Bullet : ";
                    tbkAniFol.Text = "Follow : ";
                    if (astAniObject.AssetsType != ResourceType.Object) astAniObject.AssetsType = ResourceType.Object;
                    if (astAniFolObj.AssetsType != ResourceType.Object) astAniFolObj.AssetsType = ResourceType.Object;
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // Same as the non-CPU bullet branch, except that it adds firing-time tooltips and
                // leaves rows 16 and 17 visible, ten rows in total.
                case Animate3DType.FireBullet2D4DirectionCpu:
                case Animate3DType.FireBullet2D4DirectionWithRotationCpu:
                    tbkAniMin.Text = "Distance : ";
                    tbkAniMax.Text = "Life : ";
                    tbkAniMin.ToolTip = "Distance from origin of Follow Object";
                    tbkAniMax.ToolTip = "Life Distance to delete object";
                    tbkAniMinTim.ToolTip = "Min random Time to fire bullet";
                    tbkAniMaxTim.ToolTip = "Max random Time to fire bullet";
                    tbkAniObj.Text = "Bullet : ";
                    tbkAniFol.Text = "Follow : ";
                    if (astAniObject.AssetsType != ResourceType.Object) astAniObject.AssetsType = ResourceType.Object;
                    if (astAniFolObj.AssetsType != ResourceType.Object) astAniFolObj.AssetsType = ResourceType.Object;
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    break;
                // Each axis leaves rows 0, 1, 4, 12 and 15 to 17 visible. The timing tooltips here
                // describe changing direction only, without speed.
                case Animate3DType.MoveXCpu:
                case Animate3DType.MoveYCpu:
                case Animate3DType.MoveZCpu:
                    tbkAniMinTim.ToolTip = "Min random Time to change direction";
                    tbkAniMaxTim.ToolTip = "Max random Time to change direction";
                    if (astAniObject.AssetsType != ResourceType.Object) astAniObject.AssetsType = ResourceType.Object;
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    break;
                // Keeps only rows 0 to 4 and 12. The asset picker stays on Object.
                case Animate3DType.TextureOffsetAdderX:
                case Animate3DType.TextureOffsetAdderY:
                    if (astAniObject.AssetsType != ResourceType.Object) astAniObject.AssetsType = ResourceType.Object;
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    row16.Height = new GridLength(0);
                    row17.Height = new GridLength(0);
                    break;
                // RandomActionRunner is the one branch that collapses row 12 while keeping rows 16
                // and 17. The visible rows are 0 to 3, 10, 16 and 17.
                case Animate3DType.RandomActionRunner:
                    row4.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row6.Height = new GridLength(0);
                    row7.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row12.Height = new GridLength(0);
                    row13.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    row15.Height = new GridLength(0);
                    break;
                // Archery2D repeats the captions, tooltips, picker kinds and row layout of the CPU
                // bullet branch exactly.
                case Animate3DType.Archery2D:
                    tbkAniMin.Text = "Distance : ";
                    tbkAniMax.Text = "Life : ";
                    tbkAniMin.ToolTip = "Distance from origin of Follow Object";
                    tbkAniMax.ToolTip = "Life Distance to delete object";
                    tbkAniMinTim.ToolTip = "Min random Time to fire bullet";
                    tbkAniMaxTim.ToolTip = "Max random Time to fire bullet";
                    tbkAniObj.Text = "Bullet : ";
                    tbkAniFol.Text = "Follow : ";
                    if (astAniObject.AssetsType != ResourceType.Object) astAniObject.AssetsType = ResourceType.Object;
                    if (astAniFolObj.AssetsType != ResourceType.Object) astAniFolObj.AssetsType = ResourceType.Object;
                    row2.Height = new GridLength(0);
                    row3.Height = new GridLength(0);
                    row5.Height = new GridLength(0);
                    row8.Height = new GridLength(0);
                    row9.Height = new GridLength(0);
                    row10.Height = new GridLength(0);
                    row11.Height = new GridLength(0);
                    row14.Height = new GridLength(0);
                    break;

            }
        }

        /// <summary>
        /// Runs when the user picks a new animator type. It stores the choice, rebuilds the layout,
        /// then asks for the object to be updated.
        /// </summary>
        private void CbxAniAniTyp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Editing acts as a re-entrancy guard. Changes this handler makes, or programmatic
            // selection changes made while Editing is set, do not trigger another rebuild and
            // update.
            if (!Editing)
            {
                // Returning before Editing is raised leaves the flag unchanged. The check is
                // needed because casting a null SelectedValue to the enum would throw.
                if (cbxAniAniTyp.SelectedValue == null) return;
                Editing = true;
                // SetAnimatorType reads this field rather than the combo box, so it must be
                // assigned before the call.
                SelectedAnimatorType = (Animate3DType)cbxAniAniTyp.SelectedValue;
                SetAnimatorType();
                // Editing is cleared before UpdateObject, so the update runs with the guard off.
                Editing = false;
                UpdateObject();
            }
        }
        /// <summary>
        /// With multiple set, only the "radiu1" entry of "physix" is sent, as a float. Otherwise
        /// the whole object goes through UpdateObject. The two handlers below follow the same
        /// pattern.
        /// </summary>
        private void NudPhyRadiu1_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("physix", (float)nudPhyRadiu1.Number, "radiu1");
            else UpdateObject();
        }

        private void NudPhyRadiu2_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("physix", (float)nudPhyRadiu2.Number, "radiu2");
            else UpdateObject();
        }

        /// <summary>
        /// Unlike the two radius handlers, this one does not send the entered value unchanged on
        /// the multiple path.
        /// </summary>
        private void NudPhyHHeigh_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            // The number is halved before it is sent as "hheigh": an entry of 4 gives 2.0f. The
            // non-multiple path passes nothing here and relies on UpdateObject.
            if (multiple) UpdateObjectParameter("physix", (float)nudPhyHHeigh.Number * 0.5f, "hheigh");
            else UpdateObject();
        }
        #endregion

        #region CharacterController
        /// <summary>
        /// Runs when the controller check type changes. It follows the same guarded sequence as the
        /// animator type handler: null check, raise Editing, adjust the panel, clear Editing, then
        /// UpdateObject.
        /// </summary>
        private void CbxConCheTyp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!Editing)
            {
                // The selected value is not read here. The null check only stops the shape setup
                // and the update when nothing is selected.
                if (cbxConCheTyp.SelectedValue == null) return;
                Editing = true;
                SetControllerCheckShape();
                // Cleared before UpdateObject so the update is not blocked by the guard.
                Editing = false;
                UpdateObject();
            }
        }
        #endregion
    }
}
