/*
 * Declares two delegate types: one maps a view Guid to an IViewContext, the other takes packed
 * object arguments.
 */
using System;
using System.Windows.Markup;

using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.Core;
using Valvaren.Hrs.DomainObjects;

internal delegate IViewContext GetViewContextDelegate(Guid viewGuid);
internal delegate void RegisterViewContextsDelegate(object[] args);
