/*
 * Gives the editor static access to platform services: messages, online, devices, objects, the
 * SoftMotion editor, the engine, the language model and compiler versions. Each property of
 * APEnvironment reads the matching provider of one DependencyBag. That bag is built on first use
 * and filled by the component model in its constructor, so no service is resolved before some
 * property is read. Every read goes through the provider's Value rather than a cached field.
 */
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.ComponentModel;
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Online;
using _3S.CoDeSys.Core.Projects;
using _3S.CoDeSys.DeviceEditorSoftMotion;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.LanguageModelUtilities;
using System;

namespace Seldelio.MappingScallingEditor
{
    internal static class APEnvironment
    {
        public static IMessageServiceWithKeys MessageService { get { return s_bag.Value.MessageServiceProvider.Value; } }
        public static IOnlineManager5 OnlineMgr { get { return s_bag.Value.OnlineMgrProvider.Value; } }
        public static IDeviceManager DeviceMgr { get { return s_bag.Value.DeviceMgrProvider.Value; } }
        public static IDeviceController DeviceController { get { return s_bag.Value.DeviceControllerProvider.Value; } }
        public static IObjectManager ObjectMgr { get { return s_bag.Value.ObjectMgrProvider.Value; } }
        public static IStaticSoftMotionEditor StaticSoftMotionEditor { get { return s_bag.Value.StaticSoftMotionEditorProvider.Value; } }
        public static IEngine Engine { get { return s_bag.Value.EngineProvider.Value; } }
        public static ILanguageModelManager LanguageModelMgr { get { return s_bag.Value.LanguageModelMgrProvider.Value; } }
        public static ICompilerVersionManager6 CompilerVersionMgr { get { return s_bag.Value.CompilerVersionMgrProvider.Value; } }        
        public static ILanguageModelUtilities LanguageModelUtilities { get { return s_bag.Value.LanguageModelUtilitiesProvider.Value; } }
        /// <summary>
        /// With the default mode, Lazy creates the bag at most once, even when several threads read
        /// a property for the first time together, and all properties then share that one bag.
        /// </summary>
        static Lazy<DependencyBag> s_bag = new Lazy<DependencyBag>(() => new DependencyBag());
 	}

	internal class DependencyBag : IDependencyInjectable
	{
		public DependencyBag()
		{
			// Fills every attributed provider property of this instance through its private
			// setter; those properties stay null until this call returns.
			ComponentModel.Singleton.InjectDependencies(this, this.GetType());
		}

		/// <summary>
		/// Required by IDependencyInjectable; nothing is done after injection because each service
		/// is fetched through its provider only when a property is read.
		/// </summary>
		public void InjectionComplete()
		{
		}

		/// <summary>
		/// Shared = true matches the ISharedSingleInstanceProvider type that each of these
		/// properties declares.
		/// </summary>
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IOnlineManager5> OnlineMgrProvider { get; private set; }
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IDeviceManager> DeviceMgrProvider { get; private set; }
		[InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IDeviceController> DeviceControllerProvider { get; private set; }
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IObjectManager> ObjectMgrProvider { get; private set; }
		/// <summary>
		/// Unlike the other providers, this one asks for the implementation registered under the
		/// given GUID instead of any single instance of the interface; APEnvironment exposes it
		/// through the IStaticSoftMotionEditor type.
		/// </summary>
		[InjectSpecificInstance("{C3D82A8D-DB08-49bc-8EDB-B2381E391579}", Shared = true)]
		public ISharedSingleInstanceProvider<IStaticSoftMotionEditor4> StaticSoftMotionEditorProvider { get; private set; }
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IEngine> EngineProvider { get; private set; }
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<ILanguageModelManager> LanguageModelMgrProvider { get; private set; }        
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<ICompilerVersionManager6> CompilerVersionMgrProvider { get; private set; }
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IMessageServiceWithKeys> MessageServiceProvider { get; private set; }
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<ILanguageModelUtilities> LanguageModelUtilitiesProvider { get; private set; }
    }
}
