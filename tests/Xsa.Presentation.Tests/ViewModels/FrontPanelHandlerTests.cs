/*
 * Checks that the front panel handler maps a physical key to a key type according to the keyboard
 * of the registered panel service, and maps no key when no panel or an unrecognized one is
 * registered. Each test registers its own panel service, and Dispose unregisters it so the next
 * test in the shared collection starts without one.
 */
using System;
using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.ViewModels
{
    [Collection(StandInInstrument.Collection)]
    public class FrontPanelHandlerTests : IDisposable
    {
        private readonly FrontPanelHandler _handler = new FrontPanelHandler();

        public void Dispose()
        {
            InstrumentServiceProvider.Unregister<IFrontPanelService>();
        }

        [Fact]
        public void A_key_means_what_the_fitted_keyboard_makes_it()
        {
            // Registering a second panel replaces the first, and the same handler then gives
            // different answers, so it reads the current keyboard on each call rather than one
            // fixed when it was built.
            InstrumentServiceProvider.Register<IFrontPanelService>(new FrontPanelService("4U"));
            var on4U = new[] { _handler.TransformKey(FPKey.Freq), _handler.TransformKey(FPKey.SweepMeasure), _handler.TransformKey(FPKey.Cont) };
            InstrumentServiceProvider.Register<IFrontPanelService>(new FrontPanelService("6U"));
            var on6U = new[] { _handler.TransformKey(FPKey.Freq), _handler.TransformKey(FPKey.SweepMeasure), _handler.TransformKey(FPKey.Cont) };

            Assert.Equal(new[] { FpKeyType.Frequency, FpKeyType.SweepMeasure, FpKeyType.None }, on4U);
            Assert.Equal(new[] { FpKeyType.Frequency, FpKeyType.None, FpKeyType.SweepMeasure }, on6U);
        }

        [Fact]
        public void An_unknown_keyboard_or_none_at_all_maps_no_key()
        {
            // Read before any registration, so this is the handler's answer when the provider
            // holds no panel service at all.
            var withoutPanel = _handler.TransformKey(FPKey.Freq);
            InstrumentServiceProvider.Register<IFrontPanelService>(new FrontPanelService("2U"));

            Assert.Equal(FpKeyType.None, withoutPanel);
            Assert.Equal(FpKeyType.None, _handler.TransformKey(FPKey.Freq));
        }
    }
}
