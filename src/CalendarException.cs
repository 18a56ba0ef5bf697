using System;

/// <summary>
/// Represents errors that occur during application execution.
/// </summary>
public sealed class CalendarException : Exception {
	/// <summary>
	/// Initializes a new instance of the <see cref="CalendarException"/> class.
	/// </summary>
	public CalendarException() : base() {
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="CalendarException"/> class with a specified error
	/// message.
	/// </summary>
	/// <param name="message">Message that describes the error. </param>
	public CalendarException(string message) : base(message) {
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="CalendarException"/> class with a specified error
	/// message and a reference to the inner exception that is the cause of this exception.
	/// </summary>
	/// <param name="message">Error message indicating the reason this exception was thrown.</param>
	/// <param name="inner">Exception that threw the current exception.</param>
	public CalendarException(string message, Exception inner) : base(message, inner) {
	}
}
