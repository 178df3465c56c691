/*
 * Minimal push-style observer pair: an observable accepts an observer and returns an IDisposable
 * from Subscribe.
 */
using System;

namespace Tobii.Research.TobiiProInterop {

	internal interface ITobiiObserver<in T> {
		void OnNext(T value);
	}

	internal interface ITobiiObservable<out T> {
		IDisposable Subscribe(ITobiiObserver<T> observer);
	}

}
