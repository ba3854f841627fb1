/*
 * Defines result-set view models that each fix one arrangement of result panes with a bracketed
 * layout string and offer a SetSize to give those panes explicit sizes. Each constructor calls
 * Initialize only when building exactly its own type, and each Initialize runs base.Initialize
 * before SetLayoutFromText. SetSize first resizes the children of the root group, then, through an
 * index or the Layout tree, the children of one nested group. Every SetSize returns without
 * resizing while IsDirty is true.
 */
using System.Windows;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    public class DualHorizontalResultViewModel : ResultSetViewModelEx
    {
        public DualHorizontalResultViewModel(IViewDataEx viewData, IViewModel parent, Locator locator,
                    ServiceContext serviceContext)
            : base(viewData, parent, locator, serviceContext)
        {
            // A subclass runs its own Initialize, so this check keeps initialization from running
            // twice; the same pattern repeats in every class below.
            if (GetType() == typeof(DualHorizontalResultViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            // In the layout text each bracket is an entry: V and H tag groups whose children
            // follow, L tags a leaf, and a number after a tag is that entry's size value. Here a V
            // root holds two leaves whose values add to 1 (0.6 + 0.4).
            SetLayoutFromText("[V [L 0.6] [L 0.4]]");
        }

        public void SetSize(double topResultSize, double bottomResultSize)
        {
            // While IsDirty is true, this leaves the current pane sizes untouched.
            if (IsDirty.Value)
            {
                return;
            }

            // new GridLength(double) creates a pixel-unit length. So SetSize(300, 200) requests
            // 300 for the top pane and 200 for the bottom, not the 0.6/0.4 values from the layout
            // text.
            ResizeChildren(new GridLength(topResultSize),
                new GridLength(bottomResultSize));
        }
    }

    public class HexVertQuadVertViewModel : ResultSetViewModelEx
    {
        public HexVertQuadVertViewModel(IViewDataEx viewData, IViewModel parent, Locator locator,
            ServiceContext serviceContext)
            : base(viewData, parent, locator, serviceContext)
        {
            if (GetType() == typeof(HexVertQuadVertViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            // An H root holds a leaf, a V group and another leaf, and the V group holds two H
            // groups of two leaves each, six panes in all. No entry carries a size value.
            SetLayoutFromText("[H [L] [V [H [L] [L]] [H [L] [L]]] [L]]");
        }

        public void SetSize(double leftColumnSize, double middleQuadSize, double rightColumnSize, double topResultQuadSize,
            double bottomResultQuadSize, double leftTopResultQuadSize, double leftBottomResultQuadSize, double rightTopResultQuadSize, double rightBottomResultQuadSize)
        {
            if (IsDirty.Value)
            {
                return;
            }

            // These are the three root columns; the middle one, Root.Children[1], is the V group.
            ResizeChildren(new GridLength(leftColumnSize), new GridLength(middleQuadSize), new GridLength(rightColumnSize));
            // This splits the V group into its two H rows before each row's leaves are sized.
            Layout.Value.Root.Children[1].ResizeChildren(new GridLength(topResultQuadSize), new GridLength(bottomResultQuadSize));
            // Children[0] gets leftTop and rightTop, and Children[1] gets leftBottom and
            // rightBottom, which is not the order the parameters are declared in.
            Layout.Value.Root.Children[1].Children[0].ResizeChildren(new GridLength(leftTopResultQuadSize), new GridLength(rightTopResultQuadSize));
            Layout.Value.Root.Children[1].Children[1].ResizeChildren(new GridLength(leftBottomResultQuadSize), new GridLength(rightBottomResultQuadSize));
        }
    }

    public class QuadVertHorzResultViewModel : ResultSetViewModelEx
    {
        public QuadVertHorzResultViewModel(IViewDataEx viewData, IViewModel parent, Locator locator,
            ServiceContext serviceContext)
            : base(viewData, parent, locator, serviceContext)
        {
            if (GetType() == typeof(QuadVertHorzResultViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            // A V root holds an H group of four 0.25 leaves (value 0.6) above a single leaf (value
            // 0.4).
            SetLayoutFromText("[V [H 0.6 [L 0.25] [L 0.25] [L 0.25] [L 0.25]] [L 0.4]]");
        }

        public void SetSize(double topHeight, double bottomHeight)
        {
            if (IsDirty.Value)
            {
                return;
            }
            // Only the two root children are sized, because the four leaves inside the H group
            // take no sizes here.
            ResizeChildren(new GridLength(topHeight), new GridLength(bottomHeight));
        }
    }

    public class DualVertHorzResultViewModel : ResultSetViewModelEx
    {
        public DualVertHorzResultViewModel(IViewDataEx viewData, IViewModel parent, Locator locator,
            ServiceContext serviceContext)
            : base(viewData, parent, locator, serviceContext)
        {
            if (GetType() == typeof(DualVertHorzResultViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            // A V root holds an H group of two 0.5 leaves (value 0.6) and a leaf (value 0.4).
            SetLayoutFromText("[V [H 0.6 [L 0.5] [L 0.5]] [L 0.4]]");
        }

        public void SetSize(double topResultSize, double bottomResultSize, double topLeftResultSize, double topRightResultSize)
        {
            if (IsDirty.Value)
            {
                return;
            }
            ResizeChildren(new GridLength(topResultSize), new GridLength(bottomResultSize));
            // Index 0 targets the first root child, the H group, whose two leaves take the left
            // and right sizes.
            ResizeChildren(new[] { new GridLength(topLeftResultSize), new GridLength(topRightResultSize) }, 0);
        }
    }

    public class DualVerticalResultViewModel : ResultSetViewModelEx
    {
        public DualVerticalResultViewModel(IViewDataEx viewData, IViewModel parent, Locator locator,
            ServiceContext serviceContext)
            : base(viewData, parent, locator, serviceContext)
        {
            if (GetType() == typeof(DualVerticalResultViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            // An H root holds two leaves, which SetSize calls left and right, valued 0.33 and
            // 0.67.
            SetLayoutFromText("[H [L 0.33] [L 0.67]]");
        }

        public void SetSize(double leftResultSize, double rightResultSize)
        {
            if (IsDirty.Value)
            {
                return;
            }
            // These are pixel lengths, so SetSize(200, 400) asks for 200 and 400 regardless of the
            // 0.33/0.67 layout values.
            ResizeChildren(new GridLength(leftResultSize), new GridLength(rightResultSize));
        }
    }

    public class QuadResultViewModel : ResultSetViewModelEx
    {
        public QuadResultViewModel(IViewDataEx viewData, IViewModel parent, Locator locator,
            ServiceContext serviceContext)
            : base(viewData, parent, locator, serviceContext)
        {
            if (GetType() == typeof(QuadResultViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            // A V root holds two H groups of two leaves each, with no size values, giving a
            // two-by-two grid.
            SetLayoutFromText("[V [H [L] [L]] [H [L] [L]]]");
        }

        public void SetSize(double topResultSize, double bottomResultSize, double leftTopResultSize,
            double leftBottomResultSize, double rightTopResultSize, double rightBottomResultSize)
        {
            if (IsDirty.Value)
            {
                return;
            }
            // The root's two H groups take the top and bottom sizes first.
            ResizeChildren(new GridLength(topResultSize), new GridLength(bottomResultSize));
            // Index 0 is the top H group, which receives the left-top and right-top sizes.
            ResizeChildren(new[] { new GridLength(leftTopResultSize), new GridLength(rightTopResultSize) }, 0);
            // Index 1 is the bottom H group, which receives the left-bottom and right-bottom
            // sizes.
            ResizeChildren(new[] { new GridLength(leftBottomResultSize), new GridLength(rightBottomResultSize) }, 1);
        }
    }

    public class SingleVertDualHorzResultViewModel : ResultSetViewModelEx
    {
        public SingleVertDualHorzResultViewModel(IViewDataEx viewData, IViewModel parent, Locator locator,
                    ServiceContext serviceContext)
            : base(viewData, parent, locator, serviceContext)
        {
            if (GetType() == typeof(SingleVertDualHorzResultViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            // An H root holds a leaf (0.4) and a V group of two leaves (0.63 and 0.37).
            SetLayoutFromText("[H [L 0.4] [V [L 0.63] [L 0.37]]]");
        }

        public void SetSize(double leftResultSize, double rightResultSize, double topRightResultSize, double bottomRightResultSize)
        {
            if (IsDirty.Value)
            {
                return;
            }
            ResizeChildren(new GridLength(leftResultSize), new GridLength(rightResultSize));
            // Index 1 targets the V group, the second root child, so its two leaves take the
            // top-right and bottom-right sizes.
            ResizeChildren(new[] { new GridLength(topRightResultSize), new GridLength(bottomRightResultSize) }, 1);
        }
    }

    public class TriHorzTriVertResultViewModel : ResultSetViewModelEx
    {
        public TriHorzTriVertResultViewModel(IViewDataEx viewData, IViewModel parent, Locator locator,
                    ServiceContext serviceContext)
            : base(viewData, parent, locator, serviceContext)
        {
            if (GetType() == typeof(TriHorzTriVertResultViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            // A V root holds a leaf (0.25), an H group (0.5) of three leaves valued 0.2, 0.55 and
            // 0.25, and another leaf (0.25).
            SetLayoutFromText("[V [L 0.25] [H 0.5  [L 0.2] [L 0.55] [L 0.25]] [L 0.25]]");
        }

        public void SetSize(double topResultHeight, double middleResultHeight, double bottomResultHeight,
            double middleLeftResultWidth, double middleMiddleResultWidth, double middleRightResultWidth)
        {

            if (IsDirty.Value)
            {
                return;
            }

            // All three root children are sized here, and the middle one is the H group.
            ResizeChildren(new GridLength(topResultHeight), new GridLength(middleResultHeight), new GridLength(bottomResultHeight));
            // Index 1 picks that middle H group, whose three leaves take the left, middle and
            // right widths.
            ResizeChildren(new[] { new GridLength(middleLeftResultWidth), new GridLength(middleMiddleResultWidth), new GridLength(middleRightResultWidth) }, 1);
        }
    }

    public class TriHorzDualVertResultViewModel : ResultSetViewModelEx
    {
        public TriHorzDualVertResultViewModel(IViewDataEx viewData, IViewModel parent, Locator locator,
                    ServiceContext serviceContext)
            : base(viewData, parent, locator, serviceContext)
        {
            if (GetType() == typeof(TriHorzDualVertResultViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            // This matches the layout above, except that the middle H group holds two leaves
            // valued 0.75 and 0.25.
            SetLayoutFromText("[V [L 0.25] [H 0.5 [L 0.75] [L 0.25]] [L 0.25]]");
        }

        public void SetSize(double topResultHeight, double middleResultHeight, double bottomResultHeight, double middleLeftResultWidth, double middleRightResultWidth)
        {
            if (IsDirty.Value)
            {
                return;
            }
            ResizeChildren(new GridLength(topResultHeight), new GridLength(middleResultHeight), new GridLength(bottomResultHeight));
            // Index 1 is the middle H group, which gets the two widths.
            ResizeChildren(new[] { new GridLength(middleLeftResultWidth), new GridLength(middleRightResultWidth) }, 1);
        }
    }

    public class TriVertHorzResultViewModel : ResultSetViewModelEx
    {
        public TriVertHorzResultViewModel(IViewDataEx viewData, IViewModel parent, Locator locator,
                    ServiceContext serviceContext)
            : base(viewData, parent, locator, serviceContext)
        {
            if (GetType() == typeof(TriVertHorzResultViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            // A V root holds an H group (0.6) of three leaves valued 0.3, 0.4 and 0.3 above a
            // single leaf (0.4).
            SetLayoutFromText("[V [H 0.6 [L 0.3] [L 0.4] [L 0.3]] [L 0.4]]");
        }

        public void SetSize(double topResultSize, double bottomResultSize, double leftResultSize,
            double middleResultSize, double rightResultSize)
        {
            if (IsDirty.Value)
            {
                return;
            }
            ResizeChildren(new GridLength(topResultSize), new GridLength(bottomResultSize));
            // Index 0 is the H group in the top row, and its three leaves take the left, middle
            // and right sizes.
            ResizeChildren(new[] { new GridLength(leftResultSize), new GridLength(middleResultSize),
                new GridLength(rightResultSize) }, 0);
        }
    }

    public class TriVerticalResultViewModel : ResultSetViewModelEx
    {
        public TriVerticalResultViewModel(IViewDataEx viewData, IViewModel parent, Locator locator,
            ServiceContext serviceContext)
            : base(viewData, parent, locator, serviceContext)
        {
            if (GetType() == typeof(TriVerticalResultViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            // Three leaves sit under an H root, valued 0.3, 0.4 and 0.3, and SetSize names them
            // left, middle and right.
            SetLayoutFromText("[H [L 0.3] [L 0.4] [L 0.3]]");
        }

        public void SetSize(double leftResultSize, double middleResultSize, double rightResultSize)
        {
            if (IsDirty.Value)
            {
                return;
            }
            // Only root children exist here, so a single resize covers every pane.
            ResizeChildren(new GridLength(leftResultSize), new GridLength(middleResultSize),
                new GridLength(rightResultSize));
        }
    }

    public class TriHorizontalResultViewModel : ResultSetViewModelEx
    {
        public TriHorizontalResultViewModel(IViewDataEx viewData, IViewModel parent, Locator locator,
            ServiceContext serviceContext)
            : base(viewData, parent, locator, serviceContext)
        {
            if (GetType() == typeof(TriHorizontalResultViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            // Three leaves sit under a V root, valued 0.4, 0.3 and 0.3, and SetSize names them
            // top, middle and bottom.
            SetLayoutFromText("[V [L 0.4] [L 0.3] [L 0.3]]");
        }

        public void SetSize(double topResultSize, double middleResultSize, double bottomResultSize)
        {
            if (IsDirty.Value)
            {
                return;
            }
            // As with the other SetSize methods, these values become pixel lengths, not the
            // layout's fractional values.
            ResizeChildren(new GridLength(topResultSize), new GridLength(middleResultSize),
                new GridLength(bottomResultSize));
        }
    }
}
