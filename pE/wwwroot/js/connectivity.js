// Tells .NET whether the browser is online, now and on every change; stop() ends it.
export function watch(dotNetRef) {
    const report = () => dotNetRef.invokeMethodAsync('SetOnline', navigator.onLine);
    window.addEventListener('online', report);
    window.addEventListener('offline', report);
    report();
    return {
        stop: () => {
            window.removeEventListener('online', report);
            window.removeEventListener('offline', report);
        }
    };
}
