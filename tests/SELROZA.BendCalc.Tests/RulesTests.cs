using System;
using SELROZA.BendCalc.BendCalc.BL;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Models;
using Xunit;

namespace SELROZA.BendCalc.Tests
{
    public class RulesTests
    {
        [Fact]
        public void ConversionsGoBothWaysAndKeepSameUnits()
        {
            Assert.Equal(2, ConversionHelper.ConvertMeasurement(50.8, Unit.Metric, Unit.Imperial), 9);
            Assert.Equal(50.8, ConversionHelper.ConvertMeasurement(2, Unit.Imperial, Unit.Metric), 9);
            Assert.Equal(7, ConversionHelper.ConvertMeasurement(7, Unit.Imperial, Unit.Imperial));
            Assert.Equal(224.809, ConversionHelper.ConvertForce(1, Unit.Metric, Unit.Imperial), 9);
            Assert.Equal("1.235", ConversionHelper.RoundDoubleValueForDisplay(1.2345, Unit.Imperial));
            Assert.Equal("2.3", ConversionHelper.RoundDoubleValueForDisplay(2.25, Unit.Metric));
        }

        [Fact]
        public void MessengerDeliversPayloadToEverySubscriberOfThatMessageOnly()
        {
            var first = new object();
            var second = new object();
            int received = 0;
            string other = null;
            CalculationMessenger.Subscribe<int>(first, CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, id => received += id);
            CalculationMessenger.Subscribe<int>(second, CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, id => received += id);
            CalculationMessenger.Subscribe<string>(second, CalculationMessenger.CalcMessages.CALCULATION_CLIENT_RESPONSE_ERROR, text => other = text);
            GC.Collect();

            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, 3);

            Assert.Equal(6, received);
            Assert.Null(other);
            GC.KeepAlive(first);
            GC.KeepAlive(second);
        }
    }
}
