/*
 * Describes one breaker variant keyed by its order number. Market, frame size, ETU type, In, poles
 * and breaking capacity class are not stored; they are decoded from OrderNumber through
 * Sentron3VAOrderNumber on each read. A data point variant is looked up on the variant first and
 * then on the shared default variant. SetVariantAsync pushes the six decoded fields into the
 * properties of a parameter set container. Equality and hashing depend on OrderNumber alone.
 */
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet
{
    public class Sentron3VAVariant
    {
        public string OrderNumber { get; set; }

        /// <summary>
        /// Each of the six decoded properties below re-parses OrderNumber on every read and caches
        /// nothing, so changing OrderNumber changes all of them at once.
        /// </summary>
        public DDC_Market Market => Sentron3VAOrderNumber.GetMarket(OrderNumber).Value;

        public DDC_FrameSize FrameSize => Sentron3VAOrderNumber.GetFrameSize(OrderNumber).Value;

        public ETU_TYPE EtuType => Sentron3VAOrderNumber.GetEtuType(OrderNumber).Value;

        public DDC_In In => Sentron3VAOrderNumber.GetIn(OrderNumber).Value;

        public DDC_Poles Poles => Sentron3VAOrderNumber.GetPoles(OrderNumber).Value;

        public DDC_Aic BreakingCapacityClass => Sentron3VAOrderNumber.GetBreakingCapacityClass(OrderNumber).Value;

        public string Versions { get; set; }

        public Sentron3VADataPointVariant[] DataPointVariants { get; set; }

        public Sentron3VADefaultVariant DefaultVariant { get; set; }

        public static string GetOrderNumber(DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType, DDC_In iN,
            DDC_Poles poles, DDC_Aic aic)
        {
            return Sentron3VAOrderNumber.Get(market, frameSize, etuType, iN, poles, aic);
        }

        public override string ToString()
        {
            return $"{nameof(OrderNumber)}={OrderNumber}, {nameof(Versions)}={Versions}";
        }

        /// <summary>
        /// Only OrderNumber is compared, so Versions, DataPointVariants and DefaultVariant do not
        /// affect equality; this matches GetHashCode.
        /// </summary>
        protected bool Equals(Sentron3VAVariant other)
        {
            return (OrderNumber == other.OrderNumber);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required, so an instance of a derived class never equals a
            // base-class instance with the same order number.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Sentron3VAVariant) obj);
        }

        public override int GetHashCode()
        {
            // A null OrderNumber hashes to 0, which stays consistent with two null order numbers
            // comparing equal.
            if (OrderNumber == null)
            {
                return 0;
            }

            return OrderNumber.GetHashCode();
        }

        /// <summary>
        /// Searches this variant's own data point variants first and, on a miss, DefaultVariant. It
        /// returns null when neither has the mnemonic or when DefaultVariant is null, and a null
        /// mnemonic throws at EndsWith.
        /// </summary>
        public Sentron3VADataPointVariant GetDataPointVariant(string mnemonic)
        {
            string mnemonicTmp = mnemonic;
            // Timestamp mnemonics share the data point variant of their base value, so a name like
            // X_MAXTS is searched as X; the suffix check decides whether the pattern is removed at
            // all.
            if (mnemonicTmp.EndsWith("_MINTS") || mnemonicTmp.EndsWith("_MAXTS"))
            {
                mnemonicTmp = mnemonicTmp.RegexReplace("_M..TS", "");
            }

            Sentron3VADataPointVariant result = DataPointVariants.FirstOrDefault(x => x.Item.Mnemonic == mnemonicTmp);
            if (result == null && DefaultVariant != null)
            {
                result = DefaultVariant.GetDataPointVariant(mnemonicTmp);
            }

            return result;
        }

        /// <summary>
        /// Yields the same six decoded values as the properties, in the tuple order that the
        /// configuration cache uses as its key.
        /// </summary>
        public (DDC_Market market, DDC_FrameSize frameSize, ETU_TYPE etuType, DDC_In iN, DDC_Poles poles, DDC_Aic aic)
            GetPFEIPBTuple()
        {
            return (Sentron3VAOrderNumber.GetMarket(OrderNumber).Value,
                Sentron3VAOrderNumber.GetFrameSize(OrderNumber).Value,
                Sentron3VAOrderNumber.GetEtuType(OrderNumber).Value,
                Sentron3VAOrderNumber.GetIn(OrderNumber).Value,
                Sentron3VAOrderNumber.GetPoles(OrderNumber).Value,
                Sentron3VAOrderNumber.GetBreakingCapacityClass(OrderNumber).Value);
        }

        /// <summary>
        /// Awaits the container's properties, then writes each decoded field into the property of
        /// the given name, passing force unchanged to every SetValue call.
        /// </summary>
        public async Task SetVariantAsync(IParameterSetContainer container, bool force = false)
        {
            var properties = await container.GetPropertiesAsync().ConfigureAwait(false);

            properties.Get<IProperty>("Market").Value.SetValue(Market, force);
            properties.Get<IProperty>("FrameSize").Value.SetValue(FrameSize, force);
            properties.Get<IProperty>("EtuType").Value.SetValue(EtuType, force);
            properties.Get<IProperty>("In").Value.SetValue(In, force);
            properties.Get<IProperty>("Poles").Value.SetValue(Poles, force);
            properties.Get<IProperty>("Aic").Value.SetValue(BreakingCapacityClass, force);
        }
    }
}
