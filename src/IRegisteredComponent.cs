/*
 * Declares one method through which an implementing component reports a base class Type.
 */
using System;


public interface IRegisteredComponent
{
    Type GetRegisteredComponentBaseClassType();
}
