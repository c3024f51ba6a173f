Shader "FogShader" {}
