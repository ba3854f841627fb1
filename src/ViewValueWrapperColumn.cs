/*
 * Table columns whose cells wrap existing view values rather than owning data.
 * ViewValueWrapperColumnBase.CreateCell asks a subclass for a row's CellViewValue, applies the
 * column's Converter if one is set and refreshes the cell's metadata. It also keeps an optional
 * ValueModifier attached while the column is attached. CellGetterColumnBase hands the row lookup
 * to a pluggable ICellViewValueGetter and passes itself as creator, so the getter fetches the
 * value and the concrete column picks a plain, enum or numeric cell.
 */
using System;
using System.Collections.Generic;

using Agilent.SA.InstInterfaces;

using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    public abstract class ViewValueWrapperColumnBase : TableColumnBase, IViewValueLifecycleStatus,
        IViewValueLifecycleNotifications, IViewValueServices, IUiDispatchService
    {
        protected static readonly string DebugAssertKey = nameof(ViewValueWrapperColumn);
        private ValueModifier<ViewValueWrapperColumnBase> _modifier;

        /// <summary>
        /// Returns the cell for a row, or null so that CreateCell yields no cell.
        /// </summary>
        protected abstract CellViewValue CreateCellViewValue(int rowIndex);

        protected ViewValueWrapperColumnBase(string name)
            : base(name)
        {
        }

        public ValueConverter Converter { get; set; }

        protected override void Attach()
        {
            base.Attach();

            // The modifier attaches only after the base attach has run, and in Detach it detaches
            // only after the base detach.
            if (_modifier != null)
            {
                _modifier.Attach(this);
            }
        }

        protected override void Detach()
        {
            base.Detach();

            if (_modifier != null)
            {
                _modifier.Detach();
            }
        }

        /// <summary>
        /// Columns refuse local adds unless a subclass overrides this, as the list parameter
        /// columns do.
        /// </summary>
        public override bool AllowAdd => false;

        public override IViewValue CreateCell(int rowIndex)
        {
            CellViewValue result = CreateCellViewValue(rowIndex);
            if (result == null)
            {
                return null;
            }

            // A column converter replaces any converter the cell already has; with none set, the
            // cell keeps its own.
            if (Converter != null)
            {
                result.Converter = Converter;
            }

            // Metadata is refreshed last, after the converter is in place.
            result.RefreshCellMetadata();
            return result;
        }

        void IUiDispatchService.ConditionalDispatch(Action action)
        {
            ValueUtilities.ConditionalInvoke(this, action);
        }

        /// <summary>
        /// Read through ValueUtils.GetModifier over the backing field; assignment goes through
        /// ValueUtilities.ConditionalInvoke, the same call ConditionalDispatch uses.
        /// </summary>
        public ValueModifier<ViewValueWrapperColumnBase> Modifier
        {
            get { return ValueUtils.GetModifier(this, ref _modifier); }
            set
            {
                ValueUtilities.ConditionalInvoke(this, () => ValueUtils.SetModifier(this, ref _modifier, value));
            }
        }

        /// <summary>
        /// Exposes the inherited IsAttached through the lifecycle status interface.
        /// </summary>
        bool IViewValueLifecycleStatus.IsAttached => IsAttached;
    }

    /// <summary>
    /// Implements ICellViewValueCreator so that the getter can hand each fetched value back to the
    /// column for wrapping.
    /// </summary>
    public abstract class CellGetterColumnBase : ViewValueWrapperColumnBase, ICellViewValueCreator
    {
        public abstract CellViewValue NewCellViewValue(IViewValue content);

        protected CellGetterColumnBase(string name) : base(name) { }

        /// <summary>
        /// While this is null every row yields no cell; the subclass constructors that take a
        /// source set it, and the name-only constructors leave it to the caller.
        /// </summary>
        public ICellViewValueGetter CellGetter { get; set; }

        protected override CellViewValue CreateCellViewValue(int rowIndex)
        {
            if (CellGetter == null)
            {
                return null;
            }
            // Per row: CreateCell calls this method, the getter looks up the value, then
            // NewCellViewValue on this column wraps it.
            return CellGetter.GetCellViewValue(rowIndex, this);
        }
    }

    public class ViewValueWrapperColumn : CellGetterColumnBase
    {
        public ViewValueWrapperColumn(string name)
            : base(name)
        {
        }

        public ViewValueWrapperColumn(string name, Func<int, IViewValue> viewValueGetFunc)
            : base(name)
        {
            CellGetter = new SimpleCellGetter<IViewValue>(viewValueGetFunc);
        }

        /// <summary>
        /// A string array already implements IReadOnlyList&lt;string&gt;, so the cast keeps the
        /// same array and row i reads key i.
        /// </summary>
        public ViewValueWrapperColumn(string name, IViewValueCollection values, params string[] valueKeys)
            : this(name, values, valueKeys as IReadOnlyList<string>)
        {
        }

        public ViewValueWrapperColumn(string name, IViewValueCollection values, IReadOnlyList<string> valueKeys)
            : base(name)
        {
            CellGetter = new ViewValuesCellGetter<IViewValue>(values, valueKeys);
        }

        /// <summary>
        /// The params array itself becomes the row list, so row 0 is the first value passed.
        /// </summary>
        public ViewValueWrapperColumn(string name, params IViewValue[] viewValues)
            : this(name, viewValues as IReadOnlyList<IViewValue>)
        {
        }

        public ViewValueWrapperColumn(string name, IReadOnlyList<IViewValue> viewValues)
            : base(name)
        {
            CellGetter = new ViewValueListCellGetter<IViewValue>(viewValues);
        }

        public override CellViewValue NewCellViewValue(IViewValue content)
        {
            // Plain columns wrap any IViewValue in a base CellViewValue.
            return new CellViewValue(this, content);
        }
    }

    public class EnumViewValueWrapperColumn : CellGetterColumnBase
    {
        public EnumViewValueWrapperColumn(string name)
            : base(name)
        {
        }

        public EnumViewValueWrapperColumn(string name, Func<int, IEnumViewValue> viewValueGetFunc)
            : base(name)
        {
            CellGetter = new SimpleCellGetter<IEnumViewValue>(viewValueGetFunc);
        }

        public EnumViewValueWrapperColumn(string name, IViewValueCollection values, params string[] valueKeys)
            : this(name, values, valueKeys as IReadOnlyList<string>)
        {
        }

        public EnumViewValueWrapperColumn(string name, IViewValueCollection values, IReadOnlyList<string> valueKeys)
            : base(name)
        {
            CellGetter = new ViewValuesCellGetter<IEnumViewValue>(values, valueKeys);
        }

        public EnumViewValueWrapperColumn(string name, params IEnumViewValue[] viewValues)
            : this(name, viewValues as IReadOnlyList<IEnumViewValue>)
        {
        }

        public EnumViewValueWrapperColumn(string name, IReadOnlyList<IEnumViewValue> viewValues)
            : base(name)
        {
            CellGetter = new ViewValueListCellGetter<IEnumViewValue>(viewValues);
        }

        public override CellViewValue NewCellViewValue(IViewValue content)
        {
            // The cast expects an IEnumViewValue, which the typed getters built by this class's
            // constructors supply; other content throws InvalidCastException.
            return new EnumCellViewValue(this, (IEnumViewValue)content);
        }
    }

    public class NumericViewValueWrapperColumn : CellGetterColumnBase
    {
        public NumericViewValueWrapperColumn(string name)
            : base(name)
        {
        }

        public NumericViewValueWrapperColumn(string name, Func<int, INumericViewValue> viewValueGetFunc)
            : base(name)
        {
            CellGetter = new SimpleCellGetter<INumericViewValue>(viewValueGetFunc);
        }

        public NumericViewValueWrapperColumn(string name, IViewValueCollection values, params string[] valueKeys)
            : this(name, values, valueKeys as IReadOnlyList<string>)
        {
        }

        public NumericViewValueWrapperColumn(string name, IViewValueCollection values, IReadOnlyList<string> valueKeys)
            : base(name)
        {
            CellGetter = new ViewValuesCellGetter<INumericViewValue>(values, valueKeys);
        }

        public NumericViewValueWrapperColumn(string name, params INumericViewValue[] viewValues)
            : this(name, viewValues as IReadOnlyList<INumericViewValue>)
        {
        }

        public NumericViewValueWrapperColumn(string name,
            IReadOnlyList<INumericViewValue> viewValues)
            : base(name)
        {
            CellGetter = new ViewValueListCellGetter<INumericViewValue>(viewValues);
        }

        public override CellViewValue NewCellViewValue(IViewValue content)
        {
            // Same cast rule as the enum column, here for INumericViewValue, producing a numeric
            // cell.
            return new NumericCellViewValue(this, (INumericViewValue)content);
        }
    }
}
