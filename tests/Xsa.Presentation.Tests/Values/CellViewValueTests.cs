/*
 * Checks the cell view values that table columns hand out. A CellViewValue passes label, value and
 * writes through to its content. Its visibility and disabled message come from its column's
 * per-row functions, evaluated for the row in OwnerRow. Enum and numeric cells also pass on their
 * content's members and steps. The nested Column only gives cells an owner; cells are built
 * directly, so its CreateCell is never called here.
 */
using System;
using System.Linq;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.Values
{
    [Collection(StandInInstrument.Collection)]
    public class CellViewValueTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly NumericParameter _level;
        private readonly Column _column = new Column();

        public CellViewValueTests()
        {
            // Level starts at -10 dBm in every test.
            _level = _inst.Add("Level", new NumericParameter("Level", -10, "dBm"));
        }

        [Fact]
        public void A_cell_forwards_its_content_but_takes_visibility_and_disabled_message_from_its_column()
        {
            var content = new NumericParamValue(_level) { LabelFunc = () => "Level" };
            // Row 1 is hidden, other rows visible.
            _column.CellVisibilityFunction = row => row == 1 ? VisibilityType.Hidden : VisibilityType.Visible;
            _column.CellDisabledMessageFunction = row => "Row " + row + " is fixed";
            var cell = new CellViewValue(_column, content) { OwnerRow = new TableRow(1) };

            Assert.Equal("Level", cell.Label);
            Assert.Equal(-10.0, cell.Value);
            // Visibility still reads Visible until RefreshMetadata applies the column function for
            // row 1.
            Assert.Equal(VisibilityType.Visible, cell.Visibility);
            ((IViewValueLifecycleNotifications)cell).RefreshMetadata();
            Assert.Equal(VisibilityType.Hidden, cell.Visibility);
            Assert.False(cell.IsVisible);
            // The column function is called with the owner row's index, 1.
            Assert.Equal("Row 1 is fixed", cell.DisabledMessage);

            cell.Value = -20.0;
            // Writing the cell writes the parameter behind its content.
            Assert.Equal(-20.0, _level.Value);
        }

        [Fact]
        public void Cell_subscribers_share_one_subscription_to_the_content()
        {
            var content = new NumericParamValue(_level);
            var cell = new CellViewValue(_column, content);
            ((IViewValueLifecycleNotifications)cell).Attach();
            int first = 0, second = 0;
            System.ComponentModel.PropertyChangedEventHandler one = (s, e) => first++, two = (s, e) => second++;
            cell.Changed += one;
            cell.Changed += two;

            _level.Value = -5.0;
            // Each handler sees the change from -10 to -5 exactly once.
            Assert.Equal(new[] { 1, 1 }, new[] { first, second });

            cell.Changed -= one;
            cell.Changed -= two;
            _level.Value = -6.0;
            // With both handlers removed, the change to -6 reaches neither.
            Assert.Equal(new[] { 1, 1 }, new[] { first, second });
        }

        [Fact]
        public void Enum_and_numeric_cells_forward_members_and_steps()
        {
            var detector = new EnumParameter<Detector>("Detector");
            var enumCell = new EnumCellViewValue(_column, new EnumParamValue(detector)) { TreeInfo = "tree" };
            // Detector has three members: Peak, Average and Sample.
            Assert.Equal(3, enumCell.Values.Count());

            _level.StepProvider = new FixedStepProvider(1);
            var numericCell = new NumericCellViewValue(_column, new NumericParamValue(_level));
            numericCell.StepUp();
            // A fixed step of 1 moves -10 to -9.
            Assert.Equal(-9.0, _level.Value);
        }

        private class Column : TableColumnBase
        {
            public Column()
                : base("Column")
            {
            }

            public override IViewValue CreateCell(int rowIndex)
            {
                throw new NotSupportedException();
            }
        }
    }
}
