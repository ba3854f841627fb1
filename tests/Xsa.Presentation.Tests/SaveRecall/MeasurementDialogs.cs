/*
 * Defines two page classes that the save/recall tests open. MeasurementRecallViewModel switches on
 * measurement data, limits and masks, and builds a six-limit recall page, a recall mask page and a
 * recall correction group page; SaveRecallHost.OpenRecall picks pages out of it by type.
 * MaskViewModel defines two mask entries keyed by MaskKind and serves either saving or recalling,
 * as its isSave argument chooses.
 */
using System;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Serialize;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.SaveRecall;

namespace Xsa.Presentation.Tests.SaveRecall
{
    /// <summary>A measurement's recall dialog, as a measurement extends it: measurement data, six limit lines, masks and the correction group.</summary>
    public class MeasurementRecallViewModel : RecallViewModel
    {
        public MeasurementRecallViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext, true, true)
        {
            // The limit and mask pages that the tests look up come from the overrides below.
            Initialize();
        }

        protected override bool HasMeasData { get { return true; } }
        protected override bool HasLimits { get { return true; } }
        protected override bool HasMasks { get { return true; } }

        protected override SaveRecallBaseViewModel CreateLimitViewModel(string childName)
        {
            return new RecallFixedCountLimitViewModel(Model as IViewDataEx, this, ViewLocator.CreateChild(childName), ServiceContext, 6);
        }

        protected override SaveRecallBaseViewModel CreateMaskViewModel(string childName)
        {
            return new MaskViewModel(Model as IViewDataEx, this, ViewLocator.CreateChild(childName), ServiceContext, false);
        }

        protected override void AddCorrectionGroupViewModel()
        {
            AddChild(new SaveRecallCorrectionGroupViewModel(Model as IViewDataEx, this, ViewLocator.CreateChild("CorrectionGroup"), ServiceContext, false));
        }
    }

    public enum MaskKind
    {
        Upper,
        Lower
    }

    /// <summary>A measurement's mask page: the upper mask (mask 1), and the lower (mask 2) while "LowerMask" is on.</summary>
    public class MaskViewModel : SaveRecallMaskBaseViewModel<MaskKind>
    {
        private readonly bool _isSave;

        public MaskViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext, bool isSave)
            : base(model, parent, viewLocator, serviceContext)
        {
            // _isSave is assigned before Initialize, so IsSave already returns the constructor's
            // value while initialization runs.
            _isSave = isSave;
            Initialize();
            // The cast gives the conditional operator a delegate type, since two method groups
            // alone have none. Saving shows the SaveAs_Slider label, recalling shows RecallFrom.
            InitializeSaveRecallPanel("MaskSaveRecallPanel", MaskFileActionSettingName, isSave ? (Func<string>)SoftpanelResources.Methods.SaveAs_Slider : SoftpanelResources.Methods.RecallFrom);
        }

        protected override bool IsSave { get { return _isSave; } }

        protected override Func<string> DataTypeSettingLabelFunc { get { return SoftpanelResources.Methods.Mask; } }

        protected override void InitializeDataTypeDefinition()
        {
            AddDataTypeEntry(new SaveRecallDataTypeEntry<MaskKind>(MaskKind.Upper, DataContainerType.Mask, 1));
            // The lower entry is bound to the LowerMask boolean; the jobs test recalls a file
            // saved from mask 1 into mask 2 by choosing MaskKind.Lower.
            AddDataTypeEntry(new SaveRecallOnOffDataTypeEntry<MaskKind>(MaskKind.Lower, DataContainerType.Mask, Data.SafeGet<IBooleanParameter>("LowerMask"), null, 2));
        }
    }
}
