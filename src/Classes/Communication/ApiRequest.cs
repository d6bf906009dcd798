/*
 * Empty base type that lets HttpService.CreateHttpRequest accept any request body.
 */
namespace GodsEye.Classes.Communication;

public class ApiRequest
{ }
