/*
 * JNI native signature: environment, class handle, three doubles, void return.
 */
using System;

internal delegate void _JniMarshal_PPDDD_V (IntPtr jnienv, IntPtr klass, double p0, double p1, double p2);
