using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    /// <summary>
    /// The structure BreakerString
    /// </summary>
    /// <seealso cref="Siemens.Automation.PMC.Core.IStructureFactory" />
    public class BreakerStringStructureFactory : IStructureFactory
    {
        private readonly BigEndianByteArray _raw;

        /// <summary>
        /// Initializes a new instance of the <see cref="BreakerStringStructureFactory" /> class.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public BreakerStringStructureFactory(BigEndianByteArray bytes)
        {
            _raw = bytes;
        }

        T IStructureFactory.Get<T>()
        {
            return new BreakerString
            {
                Text = _raw.ToFormattedString(StringFormat.String)
            } as T;
        }
    }
}
