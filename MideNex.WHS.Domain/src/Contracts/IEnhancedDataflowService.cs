/*
 * Declares a single asynchronous call that yields the enhanced dataflow image wrapped in a
 * BinaryResponse.
 */
using System.Threading.Tasks;
using MideNex.Shared.Responses;

namespace MideNex.WHS.Domain.Contracts
{
	public interface IEnhancedDataflowService
	{
		Task<BinaryResponse> GetEnhancedDataflowImage();
	}
}
