/*
 * Internal contract letting code in this assembly set an item's ObjectId and load it
 * asynchronously.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    internal interface IProjectItemInternal
    {
        ObjectId ObjectId { set; }

        Task LoadAsync();
    }
}
