using System.Linq;
using CALNORA.CatalogueVersion3.Converter;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.Converter
{
    public class TopicTests
    {
        private static Unit NewUnit(string id, decimal conversionValue, bool isMaster = false)
        {
            Unit unit = new Unit { ID = id, ConversionValue = conversionValue, IsMaster = isMaster };
            return unit;
        }

        private static Topic LengthTopic()
        {
            Topic topic = new Topic();
            topic.AddUnit(NewUnit("m", 1m, true));
            topic.AddUnit(NewUnit("cm", 100m));
            topic.AddUnit(NewUnit("mm", 1000m));
            topic.AddUnit(NewUnit("inch", 39.3700787m));
            return topic;
        }

        private static string ResultOf(Topic topic, string id)
        {
            return topic.Units.Single(u => u.ID == id).Result.Replace(",", ".");
        }

        [Fact]
        public void AValueEnteredInOneUnitConvertsAllOthers()
        {
            Topic topic = LengthTopic();
            topic.ChangeDecimalPlaces(2);

            topic.Units.Single(u => u.ID == "cm").Result = "250";

            Assert.Equal("2.5", ResultOf(topic, "m"));
            Assert.Equal("2500", ResultOf(topic, "mm"));
            Assert.Equal("98.43", ResultOf(topic, "inch"));
            Assert.Equal("250", ResultOf(topic, "cm"));
        }

        [Fact]
        public void ADecimalTypedIntoTheMasterUnitKeyByKeyStaysAsTyped()
        {
            Topic topic = LengthTopic();
            topic.ChangeDecimalPlaces(2);
            Unit metre = topic.Units.Single(u => u.ID == "m");
            string separator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            metre.Result = "";
            // each key is added to what the value box shows then, as its binding does
            foreach (string key in new[] { "2", separator, "5" })
            {
                metre.Result = metre.Result + key;
            }

            Assert.Equal("2.5", ResultOf(topic, "m"));
            Assert.Equal("250", ResultOf(topic, "cm"));
        }

        [Fact]
        public void MoreDecimalPlacesReRoundTheKeptResult()
        {
            Topic topic = LengthTopic();
            topic.ChangeDecimalPlaces(0);
            topic.Units.Single(u => u.ID == "m").Result = "1";
            Assert.Equal("39", ResultOf(topic, "inch"));

            topic.ChangeDecimalPlaces(4);

            Assert.Equal("39.3701", ResultOf(topic, "inch"));
        }

        [Fact]
        public void TemperatureUnitsConvertByTheirFixedIds()
        {
            Topic topic = new Topic();
            topic.AddUnit(NewUnit("celsius", 0m, true));
            topic.AddUnit(NewUnit("01b8f260-c833-4436-bca9-c90920b30390", 0m));
            topic.AddUnit(NewUnit("33f915c4-2411-4922-a3bb-bf4405caa16d", 0m));
            topic.AddUnit(NewUnit("d7f7c38b-0e65-4119-80b7-1f95e4f2445c", 0m));
            topic.AddUnit(NewUnit("07a60cd1-a40f-425e-bb78-21b1442489b1", 0m));
            topic.ChangeDecimalPlaces(2);

            topic.Units.Single(u => u.ID == "33f915c4-2411-4922-a3bb-bf4405caa16d").Result = "212";

            Assert.Equal("100", ResultOf(topic, "celsius"));
            Assert.Equal("80", ResultOf(topic, "01b8f260-c833-4436-bca9-c90920b30390"));
            Assert.Equal("373.15", ResultOf(topic, "d7f7c38b-0e65-4119-80b7-1f95e4f2445c"));
            Assert.Equal("671.67", ResultOf(topic, "07a60cd1-a40f-425e-bb78-21b1442489b1"));
        }
    }
}
