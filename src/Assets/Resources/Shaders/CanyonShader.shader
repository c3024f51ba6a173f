Shader "CanyonShader" {}
