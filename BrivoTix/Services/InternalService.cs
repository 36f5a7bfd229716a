/*
 * An empty client built on BaseRestService, registered as IInternalWebService.
 */
namespace BrivoTix.Services
{
    public class InternalService : BaseRestService, IInternalWebService
    {
    }
}
