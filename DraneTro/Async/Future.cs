/*
 * Callback-based promise. Settle runs the pending callbacks once, in order, and any OnSettled call
 * after that runs at once. Then, Catch and WhenComplete each make a new Completer, register on
 * this future through OnSettled and settle the child from its outcome, so failures pass down the
 * chain until something handles them. Registering any continuation marks the future observed,
 * which stops the deferred log of its error.
 */
using DraneTro.Unity;
using System;
using System.Collections.Generic;

namespace DraneTro.Async {
    /// <summary>
    /// The outcome of work that finishes later: settles once, with success or an exception.
    /// Callbacks added after it settled run at once. A failure that no continuation takes by the
    /// next frame is logged.
    /// </summary>
    public class Future {
        public bool isCompleted => m_completed;
        public bool isFailed => m_error != null;
        public Exception error => m_error;

        public static Future Value() {
            var future = new Future();
            future.Settle(null);
            return future;
        }

        public static Future<T> Value<T>(T value) {
            var future = new Future<T>();
            future.SetValue(value);
            return future;
        }

        public static Future Failed(Exception error) {
            var future = new Future();
            future.Settle(error);
            return future;
        }

        public static Future Run(Action body) {
            try {
                body();
                return Value();
            } catch(Exception e) {
                return Failed(e);
            }
        }

        public static Future Run(Func<Future> body) {
            try {
                // A body that returns null counts as immediate success.
                return body() ?? Value();
            } catch(Exception e) {
                return Failed(e);
            }
        }

        public static Future<T> Run<T>(Func<T> body) {
            try {
                return Value(body());
            } catch(Exception e) {
                return Future<T>.Failed(e);
            }
        }

        public static Future<T> Run<T>(Func<Future<T>> body) {
            try {
                return body();
            } catch(Exception e) {
                return Future<T>.Failed(e);
            }
        }

        /// <summary>
        /// Runs body for each item in turn; the next starts once the future of the one before
        /// succeeded.
        /// </summary>
        public static Future ForEach<T>(IEnumerable<T> items, Func<T, Future> body) {
            // Each item is chained onto the previous future, so one failure skips all later items
            // and fails the result with that error. An empty sequence gives a future that has
            // already succeeded.
            Future chain = Value();
            foreach(var item in items) {
                var current = item;
                chain = chain.Then(() => body(current));
            }
            return chain;
        }

        /// <summary>
        /// Calls step once a frame, from the next frame on, until it returns false.
        /// </summary>
        public static Future DoWhile(Func<bool> step) {
            var completer = new Completer();
            Signals.SignalHandler handler = null;
            // The handler refers to itself through its variable so it can disconnect. An exception
            // from step also disconnects it and fails the future.
            handler = delegate {
                bool again;
                try {
                    again = step();
                } catch(Exception e) {
                    Engine.update.Disconnect(handler);
                    completer.CompleteException(e);
                    return;
                }
                if(!again) {
                    Engine.update.Disconnect(handler);
                    completer.Complete();
                }
            };
            Engine.update.Connect(handler);
            return completer.future;
        }

        public Future Then(Action next) => Then(() => {
            next();
            // Returning null makes the Func overload complete without waiting for an inner future.
            return null;
        });

        public Future Then(Func<Future> next) {
            var completer = new Completer();
            OnSettled(() => {
                // A failure skips next and passes the same exception on.
                if(isFailed) {
                    completer.CompleteException(m_error);
                    return;
                }
                Future inner;
                try {
                    inner = next();
                } catch(Exception e) {
                    completer.CompleteException(e);
                    return;
                }
                if(inner == null)
                    completer.Complete();
                else
                    inner.OnSettled(() => completer.Settle(inner.m_error));
            });
            return completer.future;
        }

        public Future<T> Then<T>(Func<Future<T>> next) {
            var completer = new Completer<T>();
            OnSettled(() => {
                if(isFailed) {
                    completer.CompleteException(m_error);
                    return;
                }
                try {
                    // If next returns null, Forward throws NullReferenceException, which the catch
                    // below turns into a failure.
                    next().Forward(completer);
                } catch(Exception e) {
                    completer.CompleteException(e);
                }
            });
            return completer.future;
        }

        /// <summary>
        /// Handles a failure of type TException, after which the chain counts as succeeded; other
        /// failures pass on unchanged.
        /// </summary>
        public Future Catch<TException>(Action<TException> handler) where TException : Exception {
            var completer = new Completer();
            OnSettled(() => {
                // On success m_error is null, so handled is null and the success passes through.
                // Errors of other types pass through the same way.
                var handled = m_error as TException;
                if(handled == null) {
                    completer.Settle(m_error);
                    return;
                }
                try {
                    handler(handled);
                    completer.Complete();
                } catch(Exception e) {
                    completer.CompleteException(e);
                }
            });
            return completer.future;
        }

        /// <summary>
        /// Runs callback once settled, either way; the returned future keeps this outcome.
        /// </summary>
        public Future WhenComplete(Action callback) {
            var completer = new Completer();
            OnSettled(() => {
                try {
                    callback();
                } catch(Exception e) {
                    completer.CompleteException(e);
                    return;
                }
                // The original outcome passes on only after callback returns. A throwing callback
                // replaces it with its own exception.
                completer.Settle(m_error);
            });
            return completer.future;
        }

        internal void OnSettled(Action callback) {
            // Setting this even when already settled stops the deferred error log for a failure
            // handled in the same frame.
            m_observed = true;
            if(m_completed)
                callback();
            else
                m_callbacks.Add(callback);
        }

        internal virtual bool Settle(Exception error) {
            if(m_completed)
                return false;
            // m_completed is set before callbacks run, so any OnSettled called from inside a
            // callback runs at once instead of being queued.
            m_completed = true;
            m_error = error;
            var callbacks = m_callbacks.ToArray();
            m_callbacks.Clear();
            foreach(var callback in callbacks)
                callback();
            // The check is repeated later on the game thread, giving code that attaches a
            // continuation just after the failure a chance to mark it observed first.
            if(error != null && !m_observed)
                Engine.RunOnGameThread(() => {
                    if(!m_observed)
                        UnityEngine.Debug.LogException(error);
                });
            return true;
        }

        bool m_completed;
        bool m_observed;
        Exception m_error;
        readonly List<Action> m_callbacks = new List<Action>();
    }

    public class Future<T> : Future {
        public T value => m_value;

        /// <summary>
        /// new hides Future.Failed so that generic paths still get a failed Future&lt;T&gt;.
        /// </summary>
        internal static new Future<T> Failed(Exception error) {
            var future = new Future<T>();
            future.Settle(error);
            return future;
        }

        public Future Then(Action<T> next) => Then(() => next(m_value));

        public Future Then(Func<T, Future> next) => Then(() => next(m_value));

        internal void SetValue(T value) {
            // Ignored once settled, so a second Complete cannot overwrite the first value.
            if(isCompleted)
                return;
            // The value is stored before Settle so the callbacks that Settle runs already see it.
            m_value = value;
            Settle(null);
        }

        internal void Forward(Completer<T> completer) {
            OnSettled(() => {
                if(isFailed)
                    completer.CompleteException(error);
                else
                    completer.Complete(m_value);
            });
        }

        T m_value;
    }
}
