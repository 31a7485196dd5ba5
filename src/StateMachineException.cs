/*
 * Exception whose Message returns the stored text and whose ToString prefixes "State Machine
 * Exception: ".
 */
using System;

public class StateMachineException : Exception
{

	protected string message;

	public StateMachineException(string message)
	{
		this.message = message;
	}

	public override string Message
	{
		get
		{
			return message;
		}
	}

	public override string ToString()
	{
		return "State Machine Exception: " + message;
	}
}
