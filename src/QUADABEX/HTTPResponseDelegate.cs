/*
 * Declares the callback signature for handling an HTTPResponse: it takes the response and returns
 * nothing.
 */
namespace QUADABEX
{
	public delegate void HTTPResponseDelegate( HTTPResponse msg ); 
}
